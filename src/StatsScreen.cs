using UnityEngine;
using System.Text;

/// <summary>
/// Each frame writes the local player's STR, CON, INT and gold into the StatsLabel child, once a
/// StatManager has been found on the network manager's LocalPlayer.
/// </summary>
public class StatsScreen : MonoBehaviour
{
	UILabel statsLabel;
	
	StatManager statManager;
	
	void Start ()
	{
		statsLabel = transform.FindChild("StatsLabel").gameObject.GetComponent<UILabel>();
		
		FindStatManager();
	}
	
	void Update()
	{
		if (statManager == null)
		{
			FindStatManager();
			// With no local player yet, nothing is drawn this frame and the lookup runs again on
			// the next one.
			if (statManager == null) return;
		}
		
		StringBuilder sb = new StringBuilder();
		
		sb.AppendLine("STR: " + statManager.Str);
		sb.AppendLine("CON: " + statManager.Con);
		sb.AppendLine("INT: " + statManager.Int);
		sb.AppendLine();
		sb.AppendLine("Gold: " + statManager.Gold);
		
		statsLabel.text = sb.ToString();
	}
	
	void FindStatManager()
	{
		// Needs an object named Network Manager to exist, because Find's result is used without a
		// null check.
		if (GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer != null)
		{
			statManager = GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer.GetComponent<StatManager>();
		}
	}
}
