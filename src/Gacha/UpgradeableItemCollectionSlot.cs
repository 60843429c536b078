using Devdog.InventoryPro;

namespace Gacha {
    /// <summary>
    /// A collection slot in the armory that shows an upgradeable item.
    /// </summary>
    public class UpgradeableItemCollectionSlot : ItemCollectionSlotUIBase {
    }
}
