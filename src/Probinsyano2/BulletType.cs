/*
 * Editor-created asset holding integer combo points for head and body.
 */
using UnityEngine;

namespace Probinsyano2
{
[CreateAssetMenu(menuName = "Data/BulletType")]
public class BulletType : ScriptableObject {
	public int HeadComboPoints;
	public int BodyComboPoints;
}
}
