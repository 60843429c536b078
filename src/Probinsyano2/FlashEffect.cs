/*
 * Flashes one material on the renderer by setting a shader float to 1 and fading it linearly to 0
 * over duration. The material is an instanced copy taken from Renderer.materials and destroyed
 * along with this component. The property is reset to 0 whenever the component is disabled.
 */
namespace Probinsyano2
{
    using System.Collections;
    using UnityEngine;

    public class FlashEffect : MonoBehaviour {

        [SerializeField]
        private string shaderProperty;

        [Range(0, 1)]
        [SerializeField]
        private float duration;

        [SerializeField]
        private int materialIndex;

		private Material mat;
        private int propId;
        private float timer;
        private bool isPlaying;

        private void Awake() {
            if (mat == null) {
                mat = GetComponent<Renderer>().materials[materialIndex];
            }

            propId = Shader.PropertyToID(shaderProperty);
        }

        private void OnDisable() {
            timer = 0;
            isPlaying = false;
            mat.SetFloat(propId, 0);
        }

        private void OnDestroy() {
            Destroy(mat);
        }

        public void PlayFlash() {
            if (gameObject.activeInHierarchy && enabled) {

                StartCoroutine(LerpProperty());
            }
        }

        private IEnumerator LerpProperty() {
            // Setting the timer before the isPlaying check lets a second PlayFlash restart the
            // running fade from full instead of starting a parallel one.
            timer = duration;

            if (isPlaying) {
                yield break;
            }

            mat.SetFloat(propId, 1);
            isPlaying = true;

            while (timer > 0) {
                // Example: with duration 0.5, the value is 0.5 after 0.25 seconds.
                mat.SetFloat(propId, timer / duration);
                timer -= Time.deltaTime;
                timer = Mathf.Clamp(timer, 0, Mathf.Infinity);
                yield return null;
            }

            isPlaying = false;
            mat.SetFloat(propId, 0);
            yield return null;
        }
    }
}
