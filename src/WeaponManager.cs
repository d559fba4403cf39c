/*
 * Tracks the equipped weapon and shield and shows the matching mesh on every peer's copy of the
 * player. The owner calls SelectWeapon or SelectShield, which sends a buffered RPC to all peers.
 * On each copy, ActivateWeaponModel or ActivateShieldModel records the item and raises a flag.
 * Update acts on a flag only once NetworkAnimations has a Model: it hides every child of the
 * weapon or shield container from WeaponReferences and shows the one picked by type.
 */
using UnityEngine;
using System;

public class WeaponManager : MonoBehaviour {

    #region Variables
    // Current weapon
    public Weapon SelectedWeapon;
    public Shield SelectedShield;

    // References to this player's various weapons
    private GameObject WeaponsObject;
    private GameObject ShieldsObject;

    // Combat related variables
    private DateTime lastShot = DateTime.Now;

    // Used to draw a red dot on the map where we are hit
    public GameObject SplatPoint;

    // Main cam
    private Camera mainCam;

    // Control signals
    private bool attacking = false;
    private bool weaponRaised = false;

    // Some communication stuff, needs to change
    private bool needToActivateWeaponObject = false;
    private bool needToActivateShieldObject = false;
    #endregion

    void Start() {
        FindCamera();
    }

    void FindCamera() {
        // Camera.main is the first enabled camera tagged MainCamera; when there is none, the first
        // enabled camera named Player Camera is used.
        if (Camera.main != null) {
            mainCam = Camera.main;
        }
        else {
            // Remember: Ignore any outline cameras!
            // Search all cameras.
            foreach (Camera cam in Camera.allCameras) {
                if ((cam.name == "Player Camera") && (cam.enabled)) {
                    mainCam = cam;
                    break;
                }
            }
        }
    }

    void Update() {
        // Some hackiness here because we need to communicate with PlayerModel
        // We could save the trouble by not using models
        // But the FPS drops dramatically
        if (
            needToActivateWeaponObject &&
            GetComponent<NetworkAnimations>().Model != null
        ) {
            // The flag is not cleared here, so once set this block repeats every frame, hiding all
            // weapons and showing the selected one again.
            WeaponsObject = GetComponent<NetworkAnimations>().Model.GetComponent<WeaponReferences>().WeaponsObject;

            // Deactivate current weapons
            for (int i = 0; i < WeaponsObject.transform.childCount; i++) {
                WeaponsObject.transform.GetChild(i).gameObject.SetActive(false);
            }

            // Showing the chosen weapon after hiding all children leaves only that child active.
            GetCurrentWeaponObject().gameObject.SetActiveRecursively(true);
        }

        // Same issue
        if (
            needToActivateShieldObject &&
            GetComponent<NetworkAnimations>().Model != null
        ) {
            // With no shield selected, every shield child ends up hidden.
            ShieldsObject = GetComponent<NetworkAnimations>().Model.GetComponent<WeaponReferences>().ShieldObject;

            // Deactivate current shields
            for (int i = 0; i < ShieldsObject.transform.childCount; i++) {
                ShieldsObject.transform.GetChild(i).gameObject.SetActive(false);
            }

            // Activate the current shield only if we have a shield model
            if (SelectedShield != null) GetCurrentShieldObject().gameObject.SetActiveRecursively(true);
        }
    }

    public void AnnounceWeapon() {
        // Sends the current selection again through SelectWeapon; nothing happens without a weapon
        // or on a copy this peer does not own.
        SelectWeapon(SelectedWeapon);
    }

    public void AnnounceShield() {
        SelectShield(SelectedShield);
    }

    // Selects a weapon based on weapon type
    public void SelectWeapon(Weapon weapon) {
        // Only change weapons if it's mine
        if (networkView.isMine) {
            // AllBuffered keeps the call in the network buffer, so players who join later also
            // receive it; the weapon enum travels as its int value.
            if (weapon != null)
                networkView.RPC("ActivateWeaponModel", RPCMode.AllBuffered, networkView.viewID, (int)weapon.ItemName);
        }
    }

    public void SelectShield(Shield shield) {
        // Only change shields if it's mine
        if (networkView.isMine) {
            // A null shield sends no RPC and only sets the flag locally, so only this copy hides
            // its shields.
            if (shield != null)
                networkView.RPC("ActivateShieldModel", RPCMode.AllBuffered, networkView.viewID, (int)shield.ItemName);
            else
                needToActivateShieldObject = true;
        }
    }

    [RPC]
    public void ActivateWeaponModel(NetworkViewID viewId, int weaponInt) {
        // Every copy of this player runs the RPC, and the id check limits it to the matching view.
        if (networkView.viewID == viewId) {
            Weapon wpn = (Weapon)Item.GetItem((ItemName)weaponInt);
            SelectedWeapon = wpn;
            // The model may not exist yet when the RPC arrives, so Update swaps the mesh once
            // Model is set.
            needToActivateWeaponObject = true; // Workaround
        }
    }

    [RPC]
    public void ActivateShieldModel(NetworkViewID viewId, int shieldInt) {
        if (networkView.viewID == viewId) {
            Shield sld = (Shield)Item.GetItem((ItemName)shieldInt);
            SelectedShield = sld;
            needToActivateShieldObject = true;
        }
    }

    GameObject GetCurrentWeaponObject() {
        // Fetched from the current model, so this needs NetworkAnimations.Model to be set, as
        // Update checks.
        WeaponsObject = GetComponent<NetworkAnimations>().Model.GetComponent<WeaponReferences>().WeaponsObject;
        // Magic weapons are split by name: Azure_Blade and Ethereal_Blade use Thunderfury, and
        // other magic items use Obsidian Blade. Any type not listed uses Sword.
        switch (SelectedWeapon.WeaponType) {
            case WeaponType.Magic:
                switch (SelectedWeapon.ItemName) {
                    case ItemName.Azure_Blade:
                        // Fall through
                    case ItemName.Ethereal_Blade:
                        return WeaponsObject.transform.FindChild("Thunderfury").gameObject;
                    default:
                        return WeaponsObject.transform.FindChild("Obsidian Blade").gameObject;
                }
            case WeaponType.Hammer:
                return WeaponsObject.transform.FindChild("Hammer").gameObject;
            case WeaponType.Axe:
                return WeaponsObject.transform.FindChild("Axe").gameObject;
            case WeaponType.Mace:
                return WeaponsObject.transform.FindChild("Mace").gameObject;
            case WeaponType.Scimitar:
                return WeaponsObject.transform.FindChild("Scimitar").gameObject;
            default:
                return WeaponsObject.transform.FindChild("Sword").gameObject;
        }
    }

    GameObject GetCurrentShieldObject() {
        ShieldsObject = GetComponent<NetworkAnimations>().Model.GetComponent<WeaponReferences>().ShieldObject;
        // Magic shields and any unlisted type both use Round Wooden.
        switch (SelectedShield.ShieldType) {
            case ShieldType.Magic:
                return ShieldsObject.transform.FindChild("Round Wooden").gameObject;
            case ShieldType.Kite_Wooden:
                return ShieldsObject.transform.FindChild("Kite Wooden").gameObject;
            case ShieldType.Tower_Wooden:
                return ShieldsObject.transform.FindChild("Tower Wooden").gameObject;
            default:
                return ShieldsObject.transform.FindChild("Round Wooden").gameObject;
        }
    }
}
