// Stand-in for the first-person framework: the player, its weapons and walker, and the NPC
// components that the scripts look up. No movement, shooting or AI is simulated.
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public bool invulnerable;
    public PlayerWeapons PlayerWeaponsComponent;

    public IEnumerator ActivateBulletTime(float timeScale)
    {
        Time.timeScale = timeScale;
        yield break;
    }

    // How enemies hurt the player.
    public void ApplyDamage(float damage)
    {
        if (!invulnerable)
        {
            hitPoints -= damage;
        }
    }
}

public class PlayerWeapons : MonoBehaviour
{
    public WeaponBehavior CurrentWeaponBehaviorComponent;
    public GameObject[] grenadeOrder;
    public int currentGrenade;
}

public class WeaponBehavior : MonoBehaviour
{
    public int bulletsLeft;
    public int bulletsPerClip;
    public int ammo;
    public Sprite Image;
    public GameObject weaponMesh;
}

public class FPSRigidBodyWalker : MonoBehaviour
{
    [SerializeField] private float stamina = 1f;

    public float GetStamina()
    {
        return stamina;
    }
}

public class AI : MonoBehaviour { }

public class NPCAttack : MonoBehaviour { }
