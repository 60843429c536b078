/*
 * NodeCanvas tasks that drive in-game dialogue. They push lines of text through a
 * DialogueDisplayHandler for a monologue or for the Cardo or boss speaker, move the main camera
 * toward or away from the object tagged Boss, slide a popup found by name, and compare the current
 * level name. The Update tasks need a DialogueDisplayHandler on their parameter, which
 * StoreDialogueDisplayHandler can supply by writing it into a named blackboard variable. Every
 * action task here ends in the frame it starts.
 */
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NodeCanvas.Tasks.Dialogue {
    [Category("AP2/Dialogue")]
    public class StoreDialogueDisplayHandler : ActionTask {
        public BBParameter<DoozyUI.UINotification> dialoguePopup;
        [RequiredField]
        public string dialogueDisplayHandlerVariableName;

        protected override void OnExecute() {
            // Fetches the DialogueDisplayHandler from the popup's GameObject and writes it into
            // the owner blackboard variable of the configured name. The variable is looked up by
            // that name, so it has to exist there for the write to succeed.
            ownerBlackboard.GetVariable(dialogueDisplayHandlerVariableName).value = dialoguePopup.value.GetComponent<DialogueDisplayHandler>();

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class UpdateMonologue : ActionTask {
        [RequiredField]
        public BBParameter<DialogueDisplayHandler> dialogueDisplayHandler;
        [TextAreaField(100f)]
        [RequiredField]
        public string dialogueText;

        protected override void OnExecute() {
            dialogueDisplayHandler.value.UpdateDialogue(dialogueText);

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class UpdateCardoDialogue : ActionTask {
        [RequiredField]
        public BBParameter<DialogueDisplayHandler> dialogueDisplayHandler;
        [RequiredField]
        [TextAreaField(100f)]
        public string dialogueText;

        protected override void OnExecute() {
            dialogueDisplayHandler.value.UpdateCardo(dialogueText);

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class UpdateBossDialogue : ActionTask {
        [RequiredField]
        public BBParameter<DialogueDisplayHandler> dialogueDisplayHandler;
        [RequiredField]
        [TextAreaField(100f)]
        public string dialogueText;

        protected override void OnExecute() {
            dialogueDisplayHandler.value.UpdateBoss(dialogueText);

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class ZoomInOnBoss : ActionTask {
        [RequiredField]
        public Vector3 offset;
        public float speed;

        protected override void OnExecute() {
            // A zero or negative speed is sent as 0, so -2 becomes 0, while a positive speed is
            // passed through. The Boss-tagged object and the CameraHandler on the main camera are
            // looked up again on every run.
            if(speed > 0) {
                Camera.main.GetComponent<CameraHandler>().ZoomInOnTarget(GameObject.FindGameObjectWithTag("Boss").transform, offset, speed);
            } else {
                Camera.main.GetComponent<CameraHandler>().ZoomInOnTarget(GameObject.FindGameObjectWithTag("Boss").transform, offset, 0f);
            }

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class ZoomOutOnBoss : ActionTask {
        [RequiredField]
        public float speed;

        protected override void OnExecute() {
            Camera.main.GetComponent<CameraHandler>().ZoomOutOnTarget(speed);

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class ToggleDialoguePopup : ActionTask {
        public string popupName;
        public bool status;

        protected override void OnExecute() {
            // Showing puts the popup's anchored position at the origin, and hiding moves it to x =
            // -960 instead of deactivating it. The GameObject therefore stays active, and
            // GameObject.Find can still locate it next time.
            if(status) {
                GameObject.Find(popupName).transform.rectTransform().anchoredPosition = new Vector2(0, 0);
            } else {
                GameObject.Find(popupName).transform.rectTransform().anchoredPosition = new Vector2(-960, 0);
            }

            EndAction();
        }
    }

    [Category("AP2/Dialogue")]
    public class CheckCurrentScene : ConditionTask {
        public string sceneNameToCompare;

        protected override bool OnCheck() {
            // Exact, case-sensitive comparison with the MadLevel current level name.
            if(sceneNameToCompare == MadLevelManager.MadLevel.currentLevelName) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Summary text that NodeCanvas shows for this condition in the graph editor.
        /// </summary>
        protected override string info {
            get {
                return sceneNameToCompare + " is current scene";
            }
        }
    }
}
