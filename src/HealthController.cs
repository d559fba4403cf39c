using System;
using UnityEngine;

public class HealthController : MonoBehaviour {
	
	public bool Dead;
	private float health;
	public float Health {
		get {
			return health;	
		}
		set {
			health = value;
			// if the health is being set on a player
			// tell the server to update it
			if (gameObject.tag == "Player") {
				// Every assignment to Health on a player, including those inside this class, sends
				// an RPC to the server.
				networkView.RPC("UpdateHealth", RPCMode.Server, networkView.viewID, value);
			}
		}
	}
	public float MaxHealth = 100f;
	
	public string HitAnimationName = string.Empty;
	public string DeathAnimationName = string.Empty;
	
	[RPC]
	public void UpdateHealth(NetworkViewID viewId, float newHealth) {
		// is the health update for our object
		// then update our local version of the value
		if (networkView.viewID == viewId) {
			// This writes the field, not the property, so a received update does not send another
			// RPC back.
			health = newHealth;		
		}
	}
	
	public float TotalHealth {
		get {
			var totalHealth = MaxHealth;
			if (gameObject.tag == "Player") {
				// for players, increase health for each level
				totalHealth += (GetComponent<StatManager>().Level - 1) * 10;
			}
			return totalHealth;
		}
	}
	
	private DateTime timeOfDeath = DateTime.Now;
	public DateTime TimeOfDeath {
		get {
			return timeOfDeath;	
		}
	}
	
	// Use this for initialization
	void Start () {
		// by default the max health is the inital health
		Health = MaxHealth;
	}
	
	// Update is called once per frame
	void Update () {
		if (Dead && gameObject.tag == "Player" && networkView.isMine) {
			// has waited at least 5 seconds
			if ((DateTime.Now - timeOfDeath).TotalSeconds > 5) {
				// try and respawn
				Respawn();
			}
		}
	}
	
	public void SetMaxHealth(int maxHealth) {
		MaxHealth = maxHealth;
		// set the health to full
		Health = MaxHealth;
	}
	
	public void RegenHealthPercent(int percent) {
		if (percent > 100) {
			percent = 100;
		}
		
		// For example, at TotalHealth 140 and 25 percent, this adds 35, capped at TotalHealth.
		Health += (TotalHealth / 100f) * percent;
		if (Health > TotalHealth) {
			Health = TotalHealth;
		}
	}
	
	[RPC]
	private void TakeDamage(NetworkViewID viewId, float amount, NetworkViewID attackerViewId) {
	
		// A dead object ignores further hits, so kill credit and the death animation happen only
		// once per death.
		if (Dead) {
			return;
		}
		
		// is the damage for this object (player or mob)
		if (viewId == networkView.viewID) {
			float damageAfterShield = amount;
			// apply shield
			if (gameObject.tag == "Player") {
				var weaponManager = gameObject.GetComponent<WeaponManager>();
				if (weaponManager.SelectedShield != null) {
					// reduce by some random value between 1 and shield AC
					var damageReduction = UnityEngine.Random.Range(1f, weaponManager.SelectedShield.AC);
					damageAfterShield -= damageReduction;
					
					// min of 1 damage
					if (damageAfterShield <= 0) {
						damageAfterShield = 1f;
					}
				}
			}
			
			Health = Health - damageAfterShield;
			SpawnFloatingText(damageAfterShield);
			if (Health <= 0) {
				Dead = true;	
			} else {
				Dead = false;
			}
			
			// the host is processing it (AI)
			if (networkView.isMine) {
				// Only the owner records the time of death and sends animations; other peers just
				// set Dead.
				if (Health <= 0) {
					Dead = true;
					timeOfDeath = DateTime.Now;
					// find the player that did the killing blow
					// and tell him to give himself a kill
					if (gameObject.tag == "Enemy") {
						// do this if host only
						if (Network.peerType == NetworkPeerType.Server) {
							FindAttackerAndGiveKill(attackerViewId);
							networkView.RPC("DieAnim", RPCMode.All, networkView.viewID);
						}
					} else {
						// disable the entire player object
						GetComponent<CharacterController>().enabled = false;
						networkView.RPC("DieAnim", RPCMode.All, networkView.viewID);
						timeOfDeath = DateTime.Now;
					}
				} else {
				
					if (gameObject.tag == "Enemy") {
						gameObject.GetComponent<NetworkMob>().SetTarget(attackerViewId);
					}
					
					// do the hit animation
					networkView.RPC("HitAnim", RPCMode.All, networkView.viewID);
				}
			}	
		}
	}
	
	private void FindAttackerAndGiveKill(NetworkViewID attackerViewId) {
		NetworkView attackerView = null;
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
			if (player.networkView.viewID == attackerViewId) {
				attackerView = player.networkView;
				break;
			}
		}
		var mob = gameObject.GetComponent<NetworkMob>();
		// No kill is given when the attacker is not a tagged player.
		if (attackerView != null) attackerView.RPC("GiveKill", RPCMode.All, attackerViewId, mob.Level);
	}
	
	private void SpawnFloatingText(float amount) {
		// spawn floating text
		var textPrefab = Resources.Load("FloatingText") as GameObject;
		
		var obj = Instantiate(textPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		obj.GetComponent<GUIText>().text = amount.ToString("0.00");
		obj.GetComponent<GUIText>().material.color = new Color(0.8f, 0.2f, 0.2f, 1); // red
		obj.GetComponent<FloatingText>().Target = this.transform;
	}
	
	public void Respawn() {

		// respanw all proximity loaders
		var tiles = GameObject.FindGameObjectsWithTag("SpawnTile");
		foreach (GameObject tile in tiles) {
			var loader = tile.GetComponent<ProximityLoader>();
			loader.SetTileActive(true);
		}
		
		networkView.RPC("RespawnAnim", RPCMode.All, networkView.viewID);	
		// TotalHealth is used here, not MaxHealth as in Start, so level bonuses count.
		Health = TotalHealth;
		Dead = false;
		
		Spawn();
		
		// re-enable the character control
		GetComponent<CharacterController>().enabled = true;
		GetComponent<PlayerController>().EndRoll();
	}
	
	// for players
	public void Spawn() {
		var spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		// The int Range excludes the maximum, so every index is valid; an empty array throws.
		var spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
		
		transform.position = spawnPoint.transform.position;
	}
}
