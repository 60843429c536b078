using Devdog.InventoryPro;

namespace Gacha {
    /// <summary>
    /// An equippable item that levels up: its level, XP and attributes are those of the plyGame
    /// actor of the same name (ActorItemManager).
    /// </summary>
    public class UpgradeableItem : EquippableInventoryItem {
    }
}
