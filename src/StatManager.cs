/*
 * Keeps the player's level, experience, gold, base stats, equipment-adjusted stats and lockpicking
 * skill, and saves them to a stats text file. Start loads the file first, then computes the stats
 * from the base values plus the selected weapon's bonuses. Experience arrives through the GiveKill
 * RPC, which prices the kill with the mob-level formula, adds it, may raise the level and saves;
 * setting Gold also saves. The static formulas give level thresholds, kill rewards and mob level
 * colours.
 */
using UnityEngine;
using System;
using System.IO;

public class StatManager : MonoBehaviour {

    #region Variables
    // Tracks levels
    public int Level = 0;
    /// <summary>
    /// Total experience, never reset on level-up; progress within a level is measured between
    /// PreviousLevel and NextLevel.
    /// </summary>
    public int Exp = 0;
    /// <summary>
    /// Private so that every change goes through Gold, which clamps the value and saves.
    /// </summary>
    private int gold = 0;

    // Core stats:
    public int Str = 0;         // Strength
    public int Dex = 0;         // Dexterity
    public int Con = 0;         // Constitution
    public int Wis = 0;         // Wisdom
    public int Int = 0;         // Intelligence

    // Skills and feats
    public int LockPicking = 0;

    // Base stats
    private int baseStr = 1;
    private int baseDex = 1;
    private int baseCon = 1;
    private int baseWis = 1;
    private int baseInt = 1;

    // Scripts
    private WeaponManager weaponManager;
    private ArmourManager armourManager;

    // Filename of the file we will save to.
    string filename_stats = "stats.txt";
    #endregion

    // Calculate next level by this formula
    public int NextLevel { get { return CalculateNextLevel(Level); } }
    /// <summary>
    /// Threshold of the current level, taken from the formula one level down. At level 1 this is
    /// CalculateNextLevel(0) = 0, and NextLevel is 8 * 1 * 50 = 400, so level 1 spans 0 to 400 Exp.
    /// </summary>
    public int PreviousLevel { get { return CalculateNextLevel(Level - 1); } }

    // Calculate our gold.
    public int Gold {
        get { return gold; }
        // Negative amounts are clamped to 0, and each assignment rewrites the stats file.
        set {
            gold = value;
            if (gold < 0) gold = 0;
            SaveStats();
        }
    }

    void Start() {
        // Load our components
        weaponManager = GetComponent<WeaponManager>();
        armourManager = GetComponent<ArmourManager>();

        // Loading must come first because CalculateStats starts from the base values the file
        // supplies.
        LoadStats();
        CalculateStats();
    }

    void Update() {

    }

    /// <summary>
    /// Each stat is reset to its base before bonuses are added, so calling this again does not
    /// stack them; only the selected weapon contributes.
    /// </summary>
    public void CalculateStats() {
        // Calculate stats by level
        Str = baseStr;
        Dex = baseDex;
        Con = baseCon;
        Wis = baseWis;
        Int = baseInt;

        CalculateStatsForItem(weaponManager.SelectedWeapon);
    }

    void CalculateStatsForItem(Item item) {
        // With no weapon there are no bonuses, and the stats stay at their base values.
        if (item == null) return;

        // Bonuses add up, so two +2 Str bonuses on one item give Str = baseStr + 4; bonuses for
        // stats outside the five cases are ignored.
        foreach (StatBonus statBonus in item.Bonuses) {
            switch (statBonus.Stat) {
                case Stat.Str:
                    Str += statBonus.Value;
                    break;
                case Stat.Dex:
                    Dex += statBonus.Value;
                    break;
                case Stat.Con:
                    Con += statBonus.Value;
                    break;
                case Stat.Wis:
                    Wis += statBonus.Value;
                    break;
                case Stat.Int:
                    Int += statBonus.Value;
                    break;
                default:
                    break;
            }
        }
    }

    public float GetAttackDamage() {
        // PlayerController uses this as the upper bound of its random hit range; a weapon with
        // Damage 10 at level 2 gives 12.
        return (weaponManager.SelectedWeapon.Damage + Level);
    }

    int GetLevelByExp() {
        if (Exp > 20) {
            return 2;
        }

        return 1;
    }

    // Adds exp and checks for level-up
    public void AddExp(int amount) {
        // At most one level is gained per call, even when the added Exp passes more than one
        // threshold; the file is saved either way.
        Exp += amount;
        
        // Check for level-up
        if (Exp >= NextLevel) LevelUp();

        SaveStats();
    }

    void LevelUp() {
        Level++;

        // Only the owning copy shows the level-up message on its HUD.
        if (networkView.isMine) {
            GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("DING! Reached level " + Level);
        }
    }

    // Next level formula
    public static int CalculateNextLevel(int newLevel) {
        // The threshold is eight times the reward for a mob of the same level: level 2 gives 8 * 2
        // * 55 = 880.
        return (8 * newLevel * CalculateExpForMob(newLevel, newLevel));
    }

    // Calculate exp gained by a mob
    public static int CalculateExpForMob(int mobLevel, int playerLevel) {
        double i = 0;
        double Maxspread = 0;

        // Determine reward relative to player and mob level.
        if (playerLevel < mobLevel) {
            // Player is lower level than target,
            // Reward is max at 4 or more levels higher creature level.
            if (mobLevel - playerLevel > 4)
                mobLevel = playerLevel + 4; // This will reward max at 4 levels higher than mob.
            // The bonus is 5% per level above the player, capped at four levels. Player 3 against
            // mob 9 is capped to mob 7, so (15 + 45) * 1.2 = 72.
            i = (playerLevel * 5 + 45) * (1 + 0.05 * (mobLevel - playerLevel));
        } 
        else if (playerLevel == mobLevel) {
            // Player is equal level to target.
            i = playerLevel * 5 + 45;
        } 
        else if (playerLevel > mobLevel) {
            // Player is higher level than target.
            if (mobLevel <= CalculateGreyLevel(playerLevel))
                i = 0; // No reward for grey level targets.
            else {
                // Calculate spread based on level difference.
                if (playerLevel >= 1 && playerLevel <= 7)
                    Maxspread = 5;
                else if (playerLevel >= 8 && playerLevel <= 9)
                    Maxspread = 6;
                else if (playerLevel >= 10 && playerLevel <= 11)
                    Maxspread = 7;
                else if (playerLevel >= 12 && playerLevel <= 16)
                    Maxspread = 8;
                else if (playerLevel >= 17 && playerLevel <= 19)
                    Maxspread = 9;
                else if (playerLevel >= 20 && playerLevel <= 29)
                    Maxspread = 10;
                else if (playerLevel >= 30 && playerLevel <= 39)
                    Maxspread = 11;
                else if (playerLevel >= 40 && playerLevel <= 44)
                    Maxspread = 12;
                else if (playerLevel >= 45 && playerLevel <= 49)
                    Maxspread = 13;
                else if (playerLevel >= 50 && playerLevel <= 54)
                    Maxspread = 14;
                else if (playerLevel >= 55 && playerLevel <= 59)
                    Maxspread = 15;
                else
                    Maxspread = 16;
                // The reward shrinks linearly with the level gap over Maxspread, in floating point
                // because Maxspread is a double. Player 10 against mob 7: the grey level is 4 and
                // Maxspread is 7, so 95 * (1 - 3/7) ≈ 54.3, which rounds to 54.
                i = (playerLevel * 5 + 45) * (1 - (playerLevel - mobLevel) / Maxspread);
            }
        }
        // Math.Round uses banker's rounding by default, so an exact .5 goes to the even integer.
        return (int)System.Math.Round(i);
    }

    // Highest mob level that gives no reward for the player's level
    public static float CalculateGreyLevel(int playerLevel) {
        // Players up to level 5 have grey level 0, so only mobs at level 0 or below give nothing.
        if (playerLevel >= 1 && playerLevel <= 5) return 0;
        // Level 25 gives 25 - 5 - 2 = 18; playerLevel / 10 is integer division before Floor.
        if (playerLevel >= 6 && playerLevel <= 39) return playerLevel - 5 - Mathf.Floor(playerLevel / 10);
        if (playerLevel >= 40 && playerLevel <= 6) return playerLevel - 1 - Mathf.Floor(playerLevel / 5);
        // From level 40 up, for example, 40 gives 40 - 1 - 8 = 31.
        return playerLevel - 1 - Mathf.Floor(playerLevel / 5);
    }

    // Colour of mob's level based on player level
    public static Color GetMobColour(int playerLevel, int mobLevel) {
        // Red is the starting value and stays for mobs three or more levels above the player.
        Color returnColor = Color.red;

        if (playerLevel < mobLevel) {
            if (mobLevel >= playerLevel + 3) returnColor = Color.red;
            else if (mobLevel >= playerLevel + 1) returnColor = new Color(1, 0.5f, 0, 1);
            else returnColor = Color.yellow;
        }
        else if (playerLevel == mobLevel) {
            returnColor = Color.yellow;
        }
        else if (playerLevel > mobLevel) {
            // For player 10, mobs at level 4 or below are grey, 5 to 7 green, and 8 and 9 blue.
            if (mobLevel <= playerLevel - 6) returnColor = Color.gray;
            else if (mobLevel <= playerLevel - 3) returnColor = Color.green;
            else returnColor = Color.blue;
        }

        return returnColor;
    }

    /// <summary>
    /// The RPC reaches every peer, but only the copy whose view id matches and that this peer owns
    /// gains experience.
    /// </summary>
    [RPC]
    public void GiveKill(NetworkViewID viewId, int mobLevel) {
        if ((viewId == networkView.viewID) && networkView.isMine) {
            int expGained = CalculateExpForMob(mobLevel, Level);
            // Grey mobs yield 0, so no experience is added and nothing is saved.
            if (expGained > 0) AddExp(expGained);
        }
    }

    void LoadStats() {
        // Default level when the file has no level line, including a newly created empty file.
        Level = 1;
        FileStream fileStream = null;
        StreamReader sReader = null;
        try {
            // OpenOrCreate makes an empty file on first run, so the loop ends at once and the
            // defaults remain.
            fileStream = new FileStream(Inventory.GetDocumentsPath() + "/" + filename_stats, FileMode.OpenOrCreate);
            sReader = new StreamReader(fileStream);
            string curLine;
            while (true) {
                curLine = sReader.ReadLine();
                // Reading stops at end of file or at the first blank line.
                if (string.IsNullOrEmpty(curLine)) break;

                // Each line is matched by its key text, and the key is removed before parsing. A
                // value that is not an integer makes Int32.Parse throw, while the finally block
                // still closes the streams.
                if (curLine.Contains("exp:")) Exp = System.Int32.Parse(curLine.Replace("exp:", string.Empty));
                if (curLine.Contains("level:")) Level = System.Int32.Parse(curLine.Replace("level:", string.Empty));
                if (curLine.Contains("gold:")) gold = System.Int32.Parse(curLine.Replace("gold:", string.Empty));

                // Load core stats
                else if (curLine.Contains("str:")) baseStr = System.Int32.Parse(curLine.Replace("str:", string.Empty));
                else if (curLine.Contains("dex:")) baseDex = System.Int32.Parse(curLine.Replace("dex:", string.Empty));
                else if (curLine.Contains("con:")) baseCon = System.Int32.Parse(curLine.Replace("con:", string.Empty));
                else if (curLine.Contains("wis:")) baseWis = System.Int32.Parse(curLine.Replace("wis:", string.Empty));
                else if (curLine.Contains("int:")) baseInt = System.Int32.Parse(curLine.Replace("int:", string.Empty));

                // Load skills and feats
                else if (curLine.Contains("lockpicking:")) LockPicking = System.Int32.Parse(curLine.Replace("lockpicking:", string.Empty));
            }
        }
        finally {
            // The reader is closed before the stream it wraps.
            if (sReader != null) sReader.Close();
            if (fileStream != null) fileStream.Close();
        }
    }

    /// <summary>
    /// Overwrites the file with one key:value line per field, using the keys LoadStats looks for.
    /// Base stats are written, not the weapon-adjusted ones.
    /// </summary>
    void SaveStats() {
        // Open a StreamWriter
        using (StreamWriter writer = new StreamWriter(Inventory.GetDocumentsPath() + "/" + filename_stats)) {
            // Save exp.
            writer.WriteLine("exp:" + Exp);

            // Save level.
            writer.WriteLine("level:" + Level);

            // Save gold
            writer.WriteLine("gold:" + gold);

            // Save core stats
            writer.WriteLine("str:" + baseStr);
            writer.WriteLine("dex:" + baseDex);
            writer.WriteLine("con:" + baseCon);
            writer.WriteLine("wis:" + baseWis);
            writer.WriteLine("int:" + baseInt);

            // Save skills and feats
            writer.WriteLine("lockpicking:" + LockPicking);
        }
    }
    
}
