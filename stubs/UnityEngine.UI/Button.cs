// Stand-in for Unity's UI Selectable, Button, ColorBlock and SpriteState (the Unity engine is not here).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color(1f, 1f, 1f, 1f);
                block.highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f);
                block.pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f);
                block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                block.colorMultiplier = 1f;
                block.fadeDuration = 0.1f;
                return block;
            }
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    /// <summary>
    /// A UI control that can be switched off (interactable) and takes part in pointer presses.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public SpriteState spriteState;

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (targetGraphic == null)
            {
                targetGraphic = GetComponent<Graphic>();
            }
        }

        /// <summary>
        /// interactable, and no enabled CanvasGroup above forbids interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable && UIGroups.AllowsInteraction(transform);
        }

        /// <summary>
        /// Empty in this stub, as is OnPointerUp: in Unity, a left press on an interactable
        /// Selectable selects it and switches it to its pressed state (colour tint or sprite swap),
        /// and the release switches it back. Here, colors and spriteState never change the target
        /// graphic.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Invokes onClick for a left click while active, enabled and interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
