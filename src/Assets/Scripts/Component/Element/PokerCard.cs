/*
 * Drives one UI playing card: Initialize finds its child objects by fixed child index, loads the
 * face and back sprites, and leaves the card face-down. Dealing, moving and flipping are DOTween
 * tweens, most of them set to ignore Time.timeScale. Their completion callbacks store the final
 * position and depth and move the card under a NewGamePage storage transform chosen from
 * CardColumn. A flip squeezes one side's X scale to 0 and then grows the other side from 0 to 1.
 * Input handlers pass the card to Action<PokerCard> callbacks that other code assigns, and
 * Initialize must run before the other members because it sets mTransform and the child
 * references.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Component.Element
{
    public class PokerCard : MonoBehaviour
    {
        /// <summary>
        /// When true, OnSeclected also records this card's column, index and transform on
        /// NewGamePage.
        /// </summary>
        public bool IsInGamePool = false;

        private bool isSelecting = false;
        private bool isChecking = false;
        private bool isMoving = false;
        private float moveDelay = 0;

        public Transform mTransform;
        /// <summary>
        /// Mirror of the card's local position, kept in step with the transform only when it is
        /// written through CurentPosition.
        /// </summary>
        private Vector3 curentPosition;
        private Vector3 targetPosition;
        private float targetDistance;
        private Vector3 targetDirection;

        private bool isDoScale = false;
        /// <summary>
        /// Update adds time to delayForward until it reaches timeForward, and setting TimeForward
        /// restarts that count from zero.
        /// </summary>
        private float timeForward = 0f;
        private float delayForward = 0f;
        public bool isForward = false;
        public bool isClickThisCard = false;
        private int currentDepth = 0;

        public static float TurnSpeed = 12f;
        public static float MoveSpeedValue = 20f;
        public static int CollectDepth = 300;

        public bool IsSelecting
        {
            get { return isSelecting; }
            set
            {
                // Setting the flag also sets isClickThisCard to the same value.
                isSelecting = value;
                if (isSelecting == true)
                {
                    isClickThisCard = true;
                }
                else
                {
                    isClickThisCard = false;
                }
            }
        }

        private void SetGameObjectScale(Vector3 scale)
        {
            // Tweens the scale over 0.1 s; SetUpdate(true) makes the tween ignore Time.timeScale,
            // so it still plays while the game is paused.
            mTransform.DOScale(scale, 0.1f).SetUpdate(true);
        }

        public bool IsChecking
        {
            get { return isChecking; }
            set
            {
                isChecking = value;
            }
        }

        public bool IsMoving
        {
            get
            {
                return isMoving;
            }
            set { isMoving = value; }
        }

        public float MoveDelay
        {
            get { return moveDelay; }
            set { moveDelay = value; }
        }

        public Vector3 CurentPosition
        {
            get { return curentPosition; }
            set
            {
                curentPosition = value;
                // Writing this property also moves the transform at once, so the stored position
                // and the shown position match.
                mTransform.localPosition = curentPosition;
            }
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            set
            {
                targetPosition = value;
            }
        }

        private bool isBack = true;
        public bool IsBack
        {
            get { return isBack; }
            set
            {
                // The setter shows or hides the faces as a side effect. Flip code that must not
                // switch faces yet writes the isBack field directly and sets this property only
                // when the tween finishes.
                isBack = value;
                if (isBack)
                {
                    // Writes the isSelecting field directly, so isClickThisCard keeps its previous
                    // value here.
                    isMoving = false;
                    isSelecting = false;
                    SetActiveFront(false);
                }
                else
                {
                    isMoving = true;
                    SetActiveFront(true);
                }
            }
        }

        public float TimeForward
        {
            get { return timeForward; }
            set
            {
                timeForward = value;
                delayForward = 0f;
                isForward = true;
            }
        }

        public int CurrentDepth
        {
            get { return currentDepth; }
            set
            {
                currentDepth = value;
            }
        }

        public bool DragOrNot = false;

        private GamePageCardBack cardBackPattern;

        public Suit CardSuit;
        public int CardNumber;
        public string CardColor;

        public Button_Press CardBgBoxCollider2D;
        public Transform CardBgTransform;
        public Transform CardShadowTransform;
        public Image CardBgSprite;
        public Transform Content;
        public Button CardBackBoxCollider2D;
        public Image CardBackSprite;
        public PokerCardDrag DragAndDropController;
        public ScaleEff CardScaleEff;
        public ScaleSpecial ScaleSpecial;

        private int cardcolumn = 0;
        public int CardColumn
        {
            get { return cardcolumn; }
            set
            {
                cardcolumn = value;
                // Shows the shadow only for a face-up card in columns 0 to 6. For example, column
                // 3 face-up shows it, while column -2, column 8 or any face-down card hides it.
                // The check reads IsBack, so a card that is flipped later gets its shadow from the
                // flip code.
                if (IsBack || cardcolumn < 0 || CardColumn > 6)
                {
                    SetShadowShow(false);
                }
                else
                {
                    SetShadowShow(true);
                }
            }
        }

        public int CardIndex;

        public void Initialize(Suit cardSuit, int cardNumber)
        {
            // Every other member uses mTransform, so this assignment must run before any of them.
            mTransform = this.gameObject.transform;
            this.name = cardSuit.ToString() + cardNumber.ToString();
            mTransform.localScale = GameConfig.CardCommonScale;

            CardScaleEff = mTransform.GetComponent<ScaleEff>();
            CardScaleEff.Init(0.8f, 0.7f, 0.2f, false);

            ScaleSpecial = mTransform.GetComponent<ScaleSpecial>();
            ScaleSpecial.localScale = GameConfig.CardCommonScale;

            // The prefab must have this layout: child 0 is Content, which holds the shadow (0) and
            // the face (1), and child 1 is the card back. A different order would bind the wrong
            // objects.
            Content = mTransform.GetChild(0);
            CardShadowTransform = Content.GetChild(0);
            CardBgTransform = Content.GetChild(1);
            CardBgBoxCollider2D = CardBgTransform.GetComponent<Button_Press>();
            CardBgSprite = CardBgTransform.GetComponent<Image>();

            Transform CardBack = mTransform.GetChild(1);
            CardBackSprite = CardBack.GetComponent<Image>();
            CardBackBoxCollider2D = CardBack.GetComponent<Button>();

            DragAndDropController = CardBgTransform.GetComponent<PokerCardDrag>();
            // Gives the drag controller a reference back to this card.
            DragAndDropController.PokerCard = this;

            this.CardSuit = cardSuit;
            this.CardNumber = cardNumber;

            // The face sprite name depends on CardSuit and CardNumber, so these refreshes must
            // come after the two assignments above.
            RefreshCardFace();
            RefreshCardBack();

            SetActiveFront(false);
            SetShadowShow(false);

            // Sets the field and not the property, so the flags that IsBack resets are left alone.
            isBack = true;

            // Stores the current position as both target and current, then sets column -2, which
            // MoveTo and OpenToBack map to the wash-cards storage. Because the card is face-down,
            // the shadow stays hidden.
            TargetPosition = mTransform.localPosition;
            CurentPosition = TargetPosition;
            CardColumn = -2;
        }

        /// <summary>
        /// 刷新卡面
        /// </summary>
        public void RefreshCardFace()
        {
            // The prefix stays empty unless the CardFace setting is 1. For a Heart 5 the sprite
            // name is then "card_heart5", or "bigcard_heart5" with the setting on.
            string size = string.Empty;
            if (CommonSetting.Instance.CardFace == 1)
            {
                size = "big";
            }

            // An unknown suit matches no case and leaves both the sprite and CardColor unchanged.
            switch (CardSuit)
            {
                case Suit.Spade:
                    CardColor = "Black";
                    CardBgSprite.sprite = Res.SpriteGet("GameScreen", string.Format("{0}card_spade{1}", size, CardNumber));
                    break;
                case Suit.Heart:
                    CardColor = "Red";
                    CardBgSprite.sprite = Res.SpriteGet("GameScreen", string.Format("{0}card_heart{1}", size, CardNumber));
                    break;
                case Suit.Club:
                    CardColor = "Black";
                    CardBgSprite.sprite = Res.SpriteGet("GameScreen", string.Format("{0}card_club{1}", size, CardNumber));
                    break;
                case Suit.Diamond:
                    CardColor = "Red";
                    CardBgSprite.sprite = Res.SpriteGet("GameScreen", string.Format("{0}card_diamond{1}", size, CardNumber));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 刷新背面
        /// </summary>
        public void RefreshCardBack()
        {
            // The back sprite name is "bg_cardback_" followed by the current CardBack setting.
            CardBackSprite.sprite = Res.SpriteGet("GameScreen", "bg_cardback_" + CommonSetting.Instance.CardBack);
        }

        /// <summary>
        /// 设置牌背面
        /// </summary>
        /// <param name="cardBack"></param>
        public void SetCardBack(GamePageCardBack cardBack)
        {
            switch (cardBack)
            {
                case GamePageCardBack.Yellow:
                    CardBackSprite.sprite = Res.SpriteGet("GameScreen", "bg_cardback_0");
                    break;
                case GamePageCardBack.Red:
                    CardBackSprite.sprite = Res.SpriteGet("GameScreen", "bg_cardback_red");
                    break;
                case GamePageCardBack.Black:
                    CardBackSprite.sprite = Res.SpriteGet("GameScreen", "bg_cardback_black");
                    break;
                case GamePageCardBack.Blue:
                    CardBackSprite.sprite = Res.SpriteGet("GameScreen", "bg_cardback_blue");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置父节点
        /// </summary>
        /// <param name="parent"></param>
        public void SetParent(Transform parent, SiblingSite site = SiblingSite.NotSite)
        {
            // The Unity default keeps the card where it is in world space. With NotSite the
            // sibling order is left to Unity, which puts a reparented child last.
            mTransform.SetParent(parent);
            if (site == SiblingSite.First)
            {
                mTransform.SetAsFirstSibling();
            }
            else if (site == SiblingSite.Last)
            {
                mTransform.SetAsLastSibling();
            }
        }

        public void SetISSelectedScale(Vector3 scale)
        {
            // Only a face-up card takes the selected scale; a face-down card keeps its current
            // scale.
            if (isBack == false)
            {
                mTransform.localScale = scale;
            }
        }

        /// <summary>
        /// 设置牌背
        /// </summary>
        public void SetCardBack()
        {

        }

        /// <summary>
        /// 扑克显示状态
        /// </summary>
        /// <param name="isActive">显示正面为true 显示背面为 false</param>
        public void SetActiveFront(bool isActive)
        {
            CardBgTransform.gameObject.SetActive(isActive);
            CardBackSprite.gameObject.SetActive(!isActive);
        }

        /// <summary>
        /// 阴影显示
        /// </summary>
        /// <param name="show"></param>
        public void SetShadowShow(bool show)
        {
            // Calls SetActive only when the state actually changes.
            if (CardShadowTransform.gameObject.activeSelf != show)
            {
                CardShadowTransform.gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// 开启一次性放大
        /// </summary>
        /// <param name="iseffect"></param>
        public void SetScaleEffect(bool iseffect)
        {
            // Turning the effect off also puts the card back to the common scale, undoing any
            // scale the effect left behind.
            if (iseffect)
            {
                CardScaleEff.enabled = true;
            }
            else
            {
                CardScaleEff.enabled = false;
                mTransform.localScale = GameConfig.CardCommonScale;
            }
        }
        public void SetDoScale(bool iseffect)
        {
            isDoScale = iseffect;
            // Enlarges to the selected scale over 0.2 s. While isDoScale is set, Update stops
            // advancing the forward timer.
            if (iseffect)
            {
                transform.DOScale(GameConfig.CardSelectScale, 0.2f).SetUpdate(true);
            }
            else
            {
                // Ends a running enlarge first, so it cannot overwrite the reset scale.
                mTransform.DOKill(true);
                mTransform.localScale = GameConfig.CardCommonScale;
            }
        }

        /// <summary>
        /// Short form of the deal with a fixed travel time of 0.03 s. It returns that time so the
        /// caller can space out delays. Its argument order differs from the overload below, where
        /// opencard comes last.
        /// </summary>
        public float DealCard(Vector3 targetPos, float delay, bool opencard, int depth)
        {
            float time = 0.03f;
            this.DealCard(targetPos, time, delay, depth, opencard);
            return time;
        }
        public void DealCard(Vector3 targetPos, float time, float delay, int depth, bool opencard)
        {
            // Once the move ends, the card takes on its final position and depth, Content is reset
            // to full scale and the card is reparented under the deal column. CardColumn must
            // therefore be a valid index into DealAreaStorageTransforms by then.
            mTransform.DOLocalMove(targetPos, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true)
                .OnComplete(() =>
                {
                    CurrentDepth = depth;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;

                    Content.localScale = Vector3.one;
                    ScaleSpecial.SetScaleToScale();

                    mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);
                });

            // The flip starts exactly when the move ends. For example, with delay 0.5 the back
            // shrinks from 0.53 to 0.63 s and the face grows from 0.63 to 0.73 s.
            if (opencard)
            {
                BackToOpen(0.1f, delay + time);
            }
        }

        private bool backtoopen;
        public void BackToOpen(float time, float delay)
        {
            // While a flip is running, further calls are ignored; the flag clears when the face
            // has finished growing.
            if (backtoopen)
            {
                return;
            }
            backtoopen = true;
            // The field changes at once, so checks such as SetISSelectedScale already treat the
            // card as face-up during the tween. The property's side effects are left for the
            // completion callback.
            isBack = false;
            CardBackSprite.transform.DOScaleX(0f, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true)
                .OnComplete(() =>
                {
                    // The property shows the face, and Content is then squeezed to zero width so
                    // the tween below can grow it out from the centre line.
                    IsBack = false;
                    Content.localScale = new Vector3(0f, 1f, 1f);
                    CardBackSprite.gameObject.SetActive(false);
                    CardBackSprite.transform.localScale = Vector3.one;
                    SetShadowShow(true);
                });

            // The delay of delay + time makes the face start growing just as the back reaches zero
            // width.
            Content.DOScaleX(1, time).SetEase(Ease.Linear).SetDelay(delay + time).SetUpdate(true).OnComplete(() =>
            {
                backtoopen = false;
            });
        }

        public void MoveTo(Vector3 targetPos, int depth = -1000, float time = 0.15f, float delay = 0, bool resetParent = false, int index = -1)
        {
            // Completes any tween still running on the transform, so its completion callback
            // (including an earlier reparent) runs before this move starts.
            mTransform.DOKill(true);
            bool colliderEnabled = CardBgBoxCollider2D.enabled;
            // The face's press handler is off during the move and is restored to whatever state it
            // had before.
            CardBgBoxCollider2D.enabled = false;
            mTransform.DOLocalMove(targetPos, time).SetEase(Ease.OutQuad).SetDelay(delay).SetUpdate(true).OnComplete(() =>
                {
                    CardBgBoxCollider2D.enabled = colliderEnabled;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;

                    ScaleSpecial.SetScaleToScale();
                    // -1000 is the default that means keep the current depth.
                    if (depth != -1000)
                    {
                        CurrentDepth = depth;
                    }
                    // The parent follows CardColumn: -2 wash cards, -1 open list, 0 to 6 a deal
                    // column, and 7 to 10 a collect area at CardColumn - 7 (column 9 uses index
                    // 2). Any other value keeps the current parent, and index sets the sibling
                    // slot only for deal columns.
                    if (resetParent == true)
                    {
                        if (CardColumn == -2)
                        {
                            mTransform.SetParent(NewGamePage.Instance.WashCardsStorageTransform);
                        }
                        else if (CardColumn == -1)
                        {
                            mTransform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
                        }
                        else if (CardColumn > -1 && CardColumn < 7)
                        {
                            mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);
                            if (index != -1)
                            {
                                mTransform.SetSiblingIndex(index);
                            }
                        }
                        else if (CardColumn >= 7 && CardColumn < 11)
                        {
                            mTransform.SetParent(NewGamePage.Instance.CollectAreaStorageTransforms[CardColumn - 7]);
                        }
                    }
                });
        }

        public void BackToOpen(Vector3 targetPos, int depth, float time = 0.2f, float delay = 0, Action callback = null)
        {
            // This overload moves and flips together: the back shrinks during the move, then the
            // face grows over a fixed 0.15 s. Unlike the two-argument form, it has no guard
            // against overlapping flips.
            isBack = false;
            mTransform.DOLocalMove(targetPos, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true)
                .OnComplete(() =>
                {
                    IsBack = false;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;

                    Content.localScale = new Vector3(0f, 1f, 1f);
                });

            CardBackSprite.transform.DOScaleX(0f, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true).OnComplete(() =>
                {
                    CardBackSprite.gameObject.SetActive(false);
                    CardBackSprite.transform.localScale = Vector3.one;
                });
            Content.DOScaleX(1, 0.15f).SetEase(Ease.Linear).SetDelay(delay + time).SetUpdate(true).OnComplete(() =>
            {
                // Depth, scale and the callback are applied only once the face is fully shown,
                // which is delay + time + 0.15 s after the call.
                CurrentDepth = depth;
                ScaleSpecial.SetScaleToScale();
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void BackToOpen()
        {
            // Flips the card instantly through the property, with no animation.
            IsBack = false;
        }

        public void OpenToBack(Vector3 targetPos, int depth, float time = 0.1f, float delay = 0, Action callback = null, bool resetParent = false)
        {
            // This overload hides the face during the move. When the move ends the property shows
            // the back, already squeezed to zero width, and the back then grows over a second
            // period of time.
            mTransform.DOLocalMove(targetPos, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true)
                .OnComplete(() =>
                {
                    IsBack = true;
                    CurrentDepth = depth;
                    TargetPosition = targetPos;
                    CurentPosition = targetPos;
                    CardBackSprite.transform.localScale = new Vector3(0f, 1f, 1f);
                });

            Content.DOScaleX(0, time).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true).OnComplete(() =>
                {
                    // Content gets its full scale back once the face is hidden, so a later face-up
                    // flip starts from a known state.
                    Content.localScale = Vector3.one;
                });

            CardBackSprite.transform.DOScaleX(1, time).SetEase(Ease.Linear).SetDelay(delay + time).SetUpdate(true).OnComplete(() =>
            {
                ScaleSpecial.SetScaleToScale();
                // The parent follows the same CardColumn mapping as MoveTo, but without a sibling
                // index; the callback runs after any reparent.
                if (resetParent == true)
                {
                    if (CardColumn == -2)
                    {
                        mTransform.SetParent(NewGamePage.Instance.WashCardsStorageTransform);
                    }
                    else if (CardColumn == -1)
                    {
                        mTransform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
                    }
                    else if (CardColumn > -1 && CardColumn < 7)
                    {
                        mTransform.SetParent(NewGamePage.Instance.DealAreaStorageTransforms[CardColumn]);
                    }
                    else if (CardColumn >= 7 && CardColumn < 11)
                    {
                        mTransform.SetParent(NewGamePage.Instance.CollectAreaStorageTransforms[CardColumn - 7]);
                    }
                }
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void OpenToBack(float time = 0.1f, float delay = 0)
        {
            // Both halves use a fixed 0.08 s, so the whole flip takes delay + 0.16 s.
            Content.DOScaleX(0, 0.08f).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true);
            CardBackSprite.transform.DOScaleX(1, 0.08f).SetEase(Ease.Linear).SetDelay(delay + 0.08f).SetUpdate(true).OnComplete(() =>
            {
                ScaleSpecial.SetScaleToScale();
                IsBack = true;
                // The back's button is switched off once the card shows its back.
                CardBackBoxCollider2D.enabled = false;
                Content.gameObject.SetActive(true);
                Content.localScale = Vector3.one;
            });
        }

        private bool shakeornot = false;
        /// <summary>
        /// Jiggles the card sideways by 10 units in four 0.05 s steps (+10, -10, +10, back), 0.2 s
        /// in all. These tweens follow Time.timeScale, unlike the others, and the flag blocks a
        /// second shake until the first one ends.
        /// </summary>
        public void Shake()
        {
            if (shakeornot)
            {
                return;
            }
            shakeornot = true;
            float _delay = 0;
            Vector3 localpos = mTransform.localPosition;
            mTransform.DOLocalMoveX(localpos.x + 10, 0.05f).SetDelay(_delay);
            mTransform.DOLocalMoveX(localpos.x - 10, 0.05f).SetDelay(0.05f + _delay);
            mTransform.DOLocalMoveX(localpos.x + 10, 0.05f).SetDelay(0.1f + _delay);
            mTransform.DOLocalMoveX(localpos.x, 0.05f).SetDelay(0.15f + _delay).OnComplete(() =>
            {
                // Puts the starting position back exactly, in case the X tweens stopped slightly
                // off.
                mTransform.localPosition = localpos;
                shakeornot = false;
            });

        }

        public Image cardEffect;
        public void HintInit(Transform parent, Vector3 localPos, Vector3 scale, bool first = true)
        {
            // This can run on a card that was never initialized, so mTransform is looked up if
            // needed. The button and image fields used below must already be set.
            if (mTransform == null)
            {
                mTransform = this.gameObject.transform;
            }
            mTransform.SetParent(parent);
            mTransform.localPosition = localPos;
            mTransform.localScale = scale;

            cardEffect = this.gameObject.AddComponent<Image>();
            if (first)
            {
                cardEffect.sprite = Res.SpriteGet("GameScreen", "cardEffect");
            }
            else
            {
                cardEffect.sprite = Res.SpriteGet("GameScreen", "cardEffect_empty");
            }
            cardEffect.SetNativeSize();
            cardEffect.raycastTarget = false;
            // White minus full alpha gives a fully transparent white, so HintShow can fade it in
            // from nothing.
            cardEffect.color = Color.white - new Color(0, 0, 0, 1);
            // Switches off raycasts and buttons so the hint copy never takes clicks meant for the
            // real cards.
            CardBackBoxCollider2D.enabled = false;
            CardBackBoxCollider2D.image.raycastTarget = false;
            CardBgBoxCollider2D.enabled = false;
            CardBgSprite.raycastTarget = false;
        }

        public void HintShow(Vector3 targetPos, float time = 0.5f, float delay = 0)
        {
            // The fade takes 0.4 s and the move starts after delay + 0.3 s. The object is
            // destroyed after 1 s whatever happens, so with the defaults the move ends at 0.8 s,
            // and any delay above 0.2 s cuts the move short.
            cardEffect.DOFade(1, 1 * 0.4f).SetUpdate(true);
            mTransform.DOLocalMove(targetPos, time).SetEase(Ease.OutQuad).SetDelay(delay + 1 * 0.3f).SetUpdate(true);
            Destroy(this.gameObject, 1f);
        }

        private bool clickReady;
        private float clickTime;
        public void OnCardbackPressed()
        {
            if (OnCardBackPressAction != null)
            {
                OnCardBackPressAction.Invoke(this);
            }
        }

        public void OnSeclected()
        {
            if (IsInGamePool == true)
            {
                // The selection is stored on the NewGamePage singleton, where other code can read
                // which card was pressed.
                NewGamePage.Instance.SelectedCardColumn = CardColumn;
                NewGamePage.Instance.SelectedCardIndex = CardIndex;
                NewGamePage.Instance.SelectedCardTransform = mTransform;
            }

            if (OnCardSelectedAction != null)
            {
                OnCardSelectedAction.Invoke(this);
            }
        }

        public void OnDrag()
        {

        }

        public void OnDragOut()
        {

        }

        public void OnReleased()
        {

        }

        public void OnCardClick()
        {
            if (OnCardReleaseAction != null)
            {
                OnCardReleaseAction.Invoke(this);
            }
        }

        public void OnClick()
        {
            // The first click arms the check with the real-time timestamp and the second disarms
            // it, firing the double-click callback only within 0.3 s. Clicks at 1.00 and 1.25 fire
            // it, while clicks at 1.00 and 1.40 do not; after that the next click arms the check
            // again.
            if (!clickReady)
            {
                clickReady = true;
                clickTime = Time.realtimeSinceStartup;
            }
            else
            {
                clickReady = false;
                if (Time.realtimeSinceStartup - clickTime <= .3f && OnCardDoubleClickAction != null)
                {
                    OnCardDoubleClickAction.Invoke(this);
                }
            }
        }
        public void OnDoubleClick()
        {

        }

        //单击后回调
        public Action<PokerCard> OnCardBackPressAction;

        //按下后回调
        public Action<PokerCard> OnCardSelectedAction;

        //松开后回调
        public Action<PokerCard> OnCardReleaseAction;

        //双击后回调
        public Action<PokerCard> OnCardDoubleClickAction;

        //设置扑克的状态
        public void Update()
        {
            // The forward timer pauses while a scale effect is playing. Otherwise it adds scaled
            // deltaTime until it reaches TimeForward and then stops growing.
            if (CardScaleEff.enabled || isDoScale)
            {
                return;
            }
            if (delayForward < TimeForward)
            {
                delayForward += Time.deltaTime;
            }
        }
    }
}
