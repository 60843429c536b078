/*
 * Fills one drop-chance row with the chance text and the rarity name, coloured with a TextMeshPro
 * tag.
 */
using TMPro;
using GarleLin;
using UnityEngine;
using UnityEngine.UI;
using Devdog.InventoryPro;

namespace Gacha {
    public class GachaRarityRow : MonoBehaviour{

        [SerializeField] TextMeshProUGUI rarityName;
        [SerializeField] TextMeshProUGUI chanceText;
        [SerializeField] Image image;
        [SerializeField] FormattedText entry;

        public void Init(ItemRarity rarity, string chance){
            // A pure red rarity named Rare becomes "<#FF0000FF>Rare".
            string rarityColorText = string.Format("<#{0}>{1}", ColorUtility.ToHtmlStringRGBA(rarity.color), rarity.name);
            entry.SetText (chance, rarityColorText);
        }
    }
}
