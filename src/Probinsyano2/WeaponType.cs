/*
 * Weapon asset created from the AP2 menu: numeric tuning values, an ammo cap, bullet and combo
 * bullet prefabs, and a sound clip name.
 */
using UnityEngine;

namespace Probinsyano2
{
	[CreateAssetMenu(menuName = "AP2/WeaponType")]
	public class WeaponType : ScriptableObject
	{
		public float weaponID;
		public float bulletSpeed;
		public float rateOfFire;
		public float accuracy;
		public float duration;
		public int maxAmmo;
		public GameObject bullet;
		public GameObject comboBullet;
        public string sfxClipName;
	}
}
