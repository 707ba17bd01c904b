/*
 * Each Update first asks every BaseHandlerChecker on the same object, gathered once in Awake, and
 * returns at the first refusal. It then routes by platform: Android and iOS read touches, and
 * every other platform reads the keyboard. The keys form an else-if chain, so at most one action
 * fires per frame. The action methods only log, and only with enableDebugEvents on; subclasses
 * override them, and the Android and iOS handlers, to act.
 */
using Inputs.HandlerCheckers;
using UnityEngine;

namespace Inputs
{
    /// <summary>
    /// Reads one action per frame and calls the matching method. Desktop keys: left and right
    /// arrows; Space, Up arrow or Enter as main action; keypad Enter as second main action; Escape.
    /// Android and iOS: a new touch is the main action (and Android's back button, read as Escape).
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        [Header("Enable Debug")] [SerializeField] private bool enableDebugEvents;

        private BaseHandlerChecker[] handlerCheckers;

        private void Awake()
        {
            handlerCheckers = GetComponents<BaseHandlerChecker>();
        }

        private void Update()
        {
            foreach (var checker in handlerCheckers)
            {
                // With no checkers the loop does nothing and input is always handled.
                if (!checker.CanHandle()) return;
            }

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    HandleAndroidInput();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    HandleiOSInput();
                    break;
                default:
                    HandleKeyboardInput();
                    break;
            }
        }

        private void HandleKeyboardInput()
        {
            // Priority example: Left and Space pressed in the same frame give only the left
            // action.
            if (Input.GetKeyDown(KeyCode.LeftArrow)) LeftActionButtonDown();
            else if (Input.GetKeyDown(KeyCode.RightArrow)) RightActionButtonDown();
            else if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow) ||
                     Input.GetKeyDown(KeyCode.Return)) MainActionButtonDown();
            else if (Input.GetKeyDown(KeyCode.KeypadEnter)) SecondMainActionButtonDown();
            else if (Input.GetKeyDown(KeyCode.Escape)) EscapeButtonDown();
        }

        private void HandleTouchInput()
        {
            // Only touch 0 is read, and only in the frame it began, so a held finger fires once.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) MainActionButtonDown();
        }

        protected virtual void HandleAndroidInput()
        {
            // A frame with Escape skips touches.
            if (Input.GetKeyDown(KeyCode.Escape)) EscapeButtonDown();
            else HandleTouchInput();
        }

        protected virtual void HandleiOSInput()
        {
            HandleTouchInput();
        }

        protected virtual void MainActionButtonDown() => LogAction("Main action");

        protected virtual void SecondMainActionButtonDown() => LogAction("Second main action");

        protected virtual void LeftActionButtonDown() => LogAction("Left action");

        protected virtual void RightActionButtonDown() => LogAction("Right action");

        protected virtual void EscapeButtonDown() => LogAction("Escape");

        private void LogAction(string action)
        {
            if (enableDebugEvents) Debug.Log($"{name} - {action}");
        }
    }
}
