using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Drives only the locally owned player: input, roll and attack timing, target facing, regeneration
/// and the HUD bars; other copies just hold shared state.
/// </summary>
public class PlayerController : MonoBehaviour {
    
    #region Variables
    private Transform model;

    /// <summary>
    /// Cooldowns use wall-clock time from DateTime.Now, not game time, so they keep running while
    /// the game is paused or time-scaled.
    /// </summary>
    private DateTime lastRoll = DateTime.Now;
    private DateTime lastAttack = DateTime.Now;
    private DateTime lastRegen = DateTime.Now;

    private float lastHealth;        // Used for tracking health changes

    public bool rolling = false;     // Used to make sure the previous roll has ended
    public bool Attacking = false;
    public ArrayList Targets;

    private HealthController healthController;
    private StatManager statManager;

    private UISlider healthBar;
    private UISlider expBar;
    private UILabel levelLabel;
    #endregion
    void Start() {
        // The model child is looked up on every copy, because RefreshHearts plays the hit
        // animation on it.
        model = transform.FindChild("player");
        // RefreshHearts reads the health controller, so every copy has it; HUD and the other
        // references are only filled for the owning copy.
        healthController = GetComponent<HealthController>();
        if (networkView.isMine) {
            statManager = GetComponent<StatManager>();

            healthBar = GameObject.Find("Health Bar").GetComponent<UISlider>();
            expBar = GameObject.Find("Exp Bar").GetComponent<UISlider>();
            levelLabel = GameObject.Find("Level Label").GetComponent<UILabel>();
            
            Targets = new ArrayList();
            // Spawning goes through Respawn so health starts from its normal reset state.
            healthController.Respawn();
        }
    }

    void LateUpdate() {
        // Don't control the player if it's not mine
        if (!networkView.isMine) return;

        // Health changed since the last refresh: rebuild the hearts
        if (healthController.Health != lastHealth) RefreshHearts();

        // If we fall off tha land, respawn
        if (transform.position.y < -100) healthController.Respawn();

        // Rolling
        if (Input.GetKeyDown(KeyCode.X)) Roll();

        // Attacking
        if (Input.GetKeyDown(KeyCode.Space)) Attack();

        // Only take actions if we are alive
        if (healthController.Dead == false) {
            // If we need to stop rolling
            if (rolling) {
                // A roll lasts about 750 ms; EndRoll restores speed, so skipping it would leave
                // the boosted speed in place.
                TimeSpan rollTimeSpan = DateTime.Now - lastRoll;
                if (rollTimeSpan.TotalMilliseconds > 750) {
                    EndRoll();
                }
            }

            // With no target, take the closest enemy (if any)
            if (Targets.Count == 0) {
                GameObject closest = FindClosestEnemy();
                if (closest != null) Targets.Add(closest);
            }

            // If we have any targets:
            if (Targets.Count > 0) {
                // Only the first target is faced; a destroyed target is dropped one per frame, and
                // nothing is faced that frame.
                Transform currentTarget = null;
                if ((GameObject)Targets[0] != null) {
                    currentTarget = ((GameObject)Targets[0]).transform;
                }
                else {
                    // Get rid of dead enemies
                    Targets.RemoveAt(0);
                }
                
                // Always face the enemy
                if ((currentTarget != null) && (!currentTarget.GetComponent<HealthController>().Dead) && (!rolling)) {
                    // The target height is replaced with our own so the player turns only around
                    // the vertical axis.
                    this.transform.LookAt(new Vector3(currentTarget.position.x, transform.position.y, currentTarget.position.z));
                }
            }

            // Check stat regen
            TimeSpan regenTimeSpan = DateTime.Now - lastRegen;
            // Every 10 seconds while alive, 5 percent of health comes back; with 300 total health
            // that is 15 per tick.
            if (regenTimeSpan.TotalSeconds > 10) {
                lastRegen = DateTime.Now;
                healthController.RegenHealthPercent(5);
            }

            // Update health bar
            healthBar.sliderValue = (healthController.Health / healthController.TotalHealth);
        }
        else {
            // Dead
            Targets = new ArrayList();      // Clear targettings
            // The bar is set to zero directly because health may not read as zero while dead.
            healthBar.sliderValue = 0.0f;   // Empty the health bar
        }

        levelLabel.text = statManager.Level.ToString();
        // Shows progress inside the current level: with PreviousLevel 200, NextLevel 600 and Exp
        // 400, the bar reads 0.5.
        expBar.sliderValue = (float)(statManager.Exp - statManager.PreviousLevel) / (statManager.NextLevel - statManager.PreviousLevel);
    }

    /// <summary>
    /// Rebuilds the heart row from current health: one heart per full 100 health, or a single heart
    /// when health is 1 to 100.
    /// </summary>
    public void RefreshHearts() {
        // Update last health for tracking dmgs
        lastHealth = healthController.Health;

        // Reset hit animations
        model.animation.CrossFade("p_hit");

        // Destroy all old hearts
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("HeartIndicator")) {
            Destroy(obj);
        }

        // Spawn some new hearts
        if (healthController.Health > 100) {
            // Health 350 gives 3 hearts at x 0.05, 0.155 and 0.26; exactly 100 falls to the
            // single-heart branch.
            int numHearts = (int)System.Math.Floor(healthController.Health / 100);
            for (int i = 0; i < numHearts; ++i) {
                GameObject heart = (GameObject)Resources.Load("HeartIndicator");
                Instantiate(heart, new Vector3((0.05f + (0.105f * (i))), 0.95f, 1.0f), Quaternion.identity);
            }
        }
        else {
            if (healthController.Health > 0) {
                GameObject heart = (GameObject)Resources.Load("HeartIndicator");
                Instantiate(heart, new Vector3(0.05f, 0.95f, 1.0f), Quaternion.identity);
            }
        }
    }

    public void Attack() {
        // Can't attack when dead
        if (healthController.Dead) return;

        // Can only attack once every 750 milliseconds
        TimeSpan attackTime = (DateTime.Now - lastAttack);
        // Presses inside the 750 ms window are ignored, and they do not restart it.
        if (attackTime.TotalMilliseconds < 750) return;

        Attacking = true;

        lastAttack = DateTime.Now;
        // The swing animation plays for everyone even when no target is hit.
        networkView.RPC("AttackAnim", RPCMode.All, networkView.viewID);

        if (Targets.Count > 0) {
            // Find enemy in front
            Transform tar = ((GameObject)Targets[0] != null) ? ((GameObject)Targets[0]).transform : null;
            if (tar != null) 
                if (tar.tag == "Enemy") {
                    Vector3 dir = (tar.position - this.transform.position).normalized;
                    float dot = Vector3.Dot(dir, transform.forward);

                    // Dot more than 0 means the target is in front of us
                    if (dot > 0.0f) {
                        // Only a target with a positive dot product, meaning it lies in front of
                        // the player, gets hit.
                        StartCoroutine(DeferredAttack(tar.gameObject));
                    }
                }
        }
    }

    /// <summary>
    /// The short delay lines up the damage with the swing animation before TakeDamage goes to all
    /// peers.
    /// </summary>
    IEnumerator DeferredAttack(GameObject hit) {
        yield return new WaitForSeconds(0.1f);
        // The target may have been destroyed during the delay
        if (hit == null) yield break;

        NetworkView nv = hit.GetComponent<NetworkView>();
        float lowerBounds = 1.0f;
        float upperBounds = statManager.GetAttackDamage();

        // Attack dmg formula
        float damage = UnityEngine.Random.Range(lowerBounds, upperBounds);
        // Damage is a random float from 1 up to weapon damage plus level; our view ID goes with it
        // so the kill can be credited back through GiveKill.
        nv.RPC("TakeDamage", RPCMode.All, nv.viewID, damage, networkView.viewID);
    }

    GameObject FindClosestEnemy() {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            float curDistance = (go.transform.position - position).sqrMagnitude;
            // Uses squared distance, so 3000 limits the range to about 54.8 units.
            if (curDistance < distance && curDistance < 3000) 
            {
                closest = go; 
                distance = curDistance;
            }
        }
        return closest;         
    }

    // Makes the player roll
    public void Roll() {
        // If velocity is 0, we aren't moving!
        if (GetComponent<CharacterController>().velocity == Vector3.zero) return;

        // Can't roll if we are dead!
        if (healthController.Dead) return;

        // Cooldown check
        if ((DateTime.Now - lastRoll).TotalMilliseconds < 1500) return;

        // Rolling needs movement, being alive and a 1500 ms cooldown measured from the last roll
        // start.
        rolling = true;

        // Stop all the animations
        networkView.RPC("StopAnims", RPCMode.All, networkView.viewID);

        // Roll!
        networkView.RPC("RollAnim", RPCMode.All, networkView.viewID);

        // Start the roll timeout!
        lastRoll = DateTime.Now;

        // Paired with DecreaseSpeed in EndRoll; every roll has to end exactly once, or speed
        // drifts.
        SendMessage("IncreaseSpeed");
    }

    public void EndRoll() {
        rolling = false;

        // Set speed back to normal
        SendMessage("DecreaseSpeed");

        // Attempt to stop the player from rolling
        if (GetComponent<NetworkAnimations>().Model != null) {
            GetComponent<NetworkAnimations>().Model.animation.Stop("p_roll");
            // The roll clip is rewound so the next roll starts from its first frame.
            GetComponent<NetworkAnimations>().Model.animation["p_roll"].normalizedTime = 0.0f;
        }
    }
}
