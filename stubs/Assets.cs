// Stand-ins for two store assets, with only the fields the game's scripts use: the car controller
// (its player and AI controllers, components that can be switched off) and the first-person kit
// (the player's weapons, each weapon's ammo, the health read-out).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour { }

public class PlayerWeapons : MonoBehaviour {
    public GameObject[] weaponOrder;
}

public class WeaponBehavior : MonoBehaviour {
    public bool haveWeapon;
    public int bulletsPerClip;
    public int bulletsLeft;
    public int ammo;
}

public class HealthText : MonoBehaviour {
    public float healthGui;
}
