/*
 * Groups the images and texts tied to one item rarity so they can be shown, hidden or recoloured
 * together.
 */
using System;
using System.Collections.Generic;
using Devdog.InventoryPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gacha {
    [Serializable]
    public class RarityImage{
        public ItemRarity rarity;
        public List<Image> images;
        public List<TMPro.TextMeshProUGUI> texts;

        /// <summary>
        /// Switches the whole game objects on or off, not just their components.
        /// </summary>
        public void SetActive(bool active){
            foreach (Image img in images) {
                img.gameObject.SetActive (active);
            }
            foreach (TMPro.TextMeshProUGUI t in texts) {
                t.gameObject.SetActive (active);
            }
        }

        /// <summary>
        /// Colours images and texts alike; SetTextColor changes only the texts.
        /// </summary>
        public void SetColor (Color c) {
            foreach (Image img in images) {
                img.color = c;
            }

            foreach (TMPro.TextMeshProUGUI t in texts) {
                t.color = c;
            }
        }

        public void SetTextColor (Color c) {            
            foreach (TMPro.TextMeshProUGUI t in texts) {
                t.color = c;
            }
        }
       
    }
}
