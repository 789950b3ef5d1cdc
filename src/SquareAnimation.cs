/*
 * Plays a game-over animation that lays 52 cards out as a tilted square frame with four cards in
 * the middle, pulses them twice, then slides the animation layer away. StartEffect clones
 * NewGamePage's SelectListStorageTransform five times as containers under AnimationTransform. It
 * then schedules each card's move and rotation with growing delays and reparents each card into
 * its container as its rotation begins. Update counts down to the last card's landing, runs
 * DelayEffect twice 1.2 s apart, then calls EndEffect.
 */
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;


public class SquareAnimation : GameOverAnimation {
    public GameObject AreaGameObject1;
    public GameObject AreaGameObject2;
    public GameObject AreaGameObject3;
    public GameObject AreaGameObject4;
    public GameObject AreaGameObject5;
    /// <summary>
    /// Number of pulses DelayEffect has run; Update ends the animation once this reaches 2.
    /// </summary>
    private int EffectCount;
    public float R = 300f;
    public float Angle = 7f;
    /// <summary>
    /// Countdown shared by StartEffect and Update. StartEffect overwrites the initial 1 with the
    /// time the last card lands.
    /// </summary>
    private float DelayTime = 1f;

    public override void StartEffect() {
        base.StartEffect();
        // Indices 0 to 51 are used directly below, so with fewer cards nothing is laid out and
        // StartDelayEffect is not set here.
        if (InitCards.Count < 52) {
            return;
        }
        // This container is created first, so it is the earliest of the five siblings and its
        // cards draw beneath the other four. Unlike the others, it keeps zero rotation.
        AreaGameObject5 = Object.Instantiate(Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject5.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform5 = AreaGameObject5.GetComponent<RectTransform>();
        mTransform5.localPosition = Vector3.zero;
        mTransform5.localScale = Vector3.one;
        AreaGameObject1 = Object.Instantiate(Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject1.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform = AreaGameObject1.GetComponent<RectTransform>();
        mTransform.localPosition = Vector3.zero;
        mTransform.localScale = Vector3.one;
        mTransform.localRotation = Quaternion.Euler(0, 0, 20);
        #region 1
        float duration = 0.2f;
        float delayTime = 0.1f;
        float delay;
        Vector3 targetPos1;
        for (int i = 0; i < 11; i++) {
            // Cards 0 to 10 start 0.1 s apart, from 0.1 s to 1.1 s, and land in a column at x 169
            // with y running from 120 down to -180.
            delay = delayTime * (i + 1);
            targetPos1 = new Vector3(169, 180 - (30 * (i + 2)));
            InitCards[i].MoveTo(targetPos1, -1000, duration, delay, false, -1);
            // A per-iteration copy, because lambdas that capture the loop variable i would all see
            // its final value.
            int Index = i;
            // The card moves into this side's container only when its rotation tween starts after
            // its delay, not immediately.
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(270, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[Index].mTransform.SetParent(mTransform); });
        }
        #endregion

        #region 1
        AreaGameObject2 = Object.Instantiate(Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject2.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform2 = AreaGameObject2.GetComponent<RectTransform>();
        mTransform2.localPosition = Vector3.zero;
        mTransform2.localScale = Vector3.one;
        mTransform2.localRotation = Quaternion.Euler(0, 0, 20);
        Vector3 targetPos2;
        for (int i = 11; i < 23; i++) {
            delay = delayTime * (i + 1);
            // Cards 11 to 22 follow from 1.2 s to 2.3 s along a row at y -157, with x stepping by
            // -31.5 from 192 to -154.5.
            targetPos2 = new Vector3(180 - (31.5f * (i - 11)) + 12f, -157);
            InitCards[i].MoveTo(targetPos2, -1000, duration, delay, false, -1);
            int Index = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(180, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[Index].mTransform.SetParent(mTransform2); });
        }
        #endregion

        #region 2
        AreaGameObject3 = Object.Instantiate(Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject3.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        duration = 0.15f;
        RectTransform mTransform3 = AreaGameObject3.GetComponent<RectTransform>();
        mTransform3.localPosition = Vector3.zero;
        mTransform3.localScale = Vector3.one;
        mTransform3.localRotation = Quaternion.Euler(0, 0, 20);
        Vector3 targetPos3;
        for (int i = 23; i < 35; i++) {
            targetPos3 = new Vector3(-164, -180 + (30 * (i - 23)));
            // This side uses i rather than i + 1, so card 23 starts at 2.3 s together with card
            // 22. The cards run up a column at x -164 from y -180 to 150 with a shorter 0.15 s
            // duration.
            delay = delayTime * i;
            InitCards[i].MoveTo(targetPos3, -1000, duration, delay, false, -1);
            int Index = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(90, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[Index].mTransform.SetParent(mTransform3); });
        }
        #endregion

        #region 2
        AreaGameObject4 = Object.Instantiate(Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject4.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        duration = 0.1f;
        RectTransform mTransform4 = AreaGameObject4.GetComponent<RectTransform>();
        mTransform4.localPosition = Vector3.zero;
        mTransform4.localScale = Vector3.one;
        mTransform4.localRotation = Quaternion.Euler(0, 0, 20);
        Vector3 targetPos4;
        for (int i = 35; i < 48; i++) {
            delay = delayTime * i;
            // Cards 35 to 47 start from 3.5 s to 4.7 s, 0.1 s apart, along a row at y 163 with x
            // running from -187 to 191.
            targetPos4 = new Vector3(-180 + (31.5f * (i - 35)) - 7, 163);
            InitCards[i].MoveTo(targetPos4, -1000, duration, delay, false, -1);
            int Index = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(360, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[Index].mTransform.SetParent(mTransform4); });
        }
        #endregion

        #region 3
        // Cards 48 to 51 go to the middle container at 4.8, 4.9, 5.0 and 5.1 s. SetAsFirstSibling
        // places each newer card beneath those already there.
        delay = delayTime * 48;
        Vector3 targetPos5 = new Vector3(40, -50, 0);
        InitCards[48].MoveTo(targetPos5, -1000, duration, delay, false, -1);
        InitCards[48].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(270, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[48].mTransform.SetParent(mTransform5); InitCards[48].mTransform.SetAsFirstSibling(); });

        delay = delayTime * 49;
        Vector3 targetPos6 = new Vector3(55f, 28.6f, 0);
        InitCards[49].MoveTo(targetPos6, -1000, duration, delay, false, -1);
        InitCards[49].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(360, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[49].mTransform.SetParent(mTransform5); InitCards[49].mTransform.SetAsFirstSibling(); });

        delay = delayTime * 50;
        Vector3 targetPos7 = new Vector3(-29.3f, 54, 0);
        InitCards[50].MoveTo(targetPos7, -1000, duration, delay, false, -1);
        InitCards[50].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(90, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[50].mTransform.SetParent(mTransform5); InitCards[50].mTransform.SetAsFirstSibling(); });

        delay = delayTime * 51;
        Vector3 targetPos8 = new Vector3(-74, -23, 0);
        InitCards[51].MoveTo(targetPos8, -1000, duration, delay, false, -1);
        InitCards[51].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(180, Vector3.forward), duration).SetDelay(delay).OnStart(() => { InitCards[51].mTransform.SetParent(mTransform5); InitCards[51].mTransform.SetAsFirstSibling(); });
        #endregion
        // delay and duration still hold the last card's values, 5.1 s and 0.1 s, so the countdown
        // starts at 5.2 s.
        DelayTime = delay + duration;
        StartDelayEffect = true;
    }

    public override void EndEffect() {
        for (int i = 0; i < InitCards.Count; i++) {
            InitCards[i].gameObject.SetActive(false);
        }
        if (AreaGameObject1 != null)
            AreaGameObject1.SetActive(false);
        if (AreaGameObject2 != null)
            AreaGameObject2.SetActive(false);
        if (AreaGameObject3 != null)
            AreaGameObject3.SetActive(false);
        if (AreaGameObject4 != null)
            AreaGameObject4.SetActive(false);
        if (AreaGameObject5 != null)
            AreaGameObject5.SetActive(false);
        // DOMoveX tweens the world x position. When it completes, the layer's local position,
        // scale and rotation are reset, but base.EndEffect runs at once without waiting for the
        // tween.
        Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.DOMoveX(-1000f, 0.3f).OnComplete(() => {
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localPosition = Vector3.zero;
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localRotation = Quaternion.Euler(0, 0, 0);
        });
        base.EndEffect();
    }

    //destory list
    public override void DestroyGameObject() {
        if (AreaGameObject1 != null)
            Object.Destroy(AreaGameObject1);
        if (AreaGameObject2 != null)
            Object.Destroy(AreaGameObject2);
        if (AreaGameObject3 != null)
            Object.Destroy(AreaGameObject3);
        if (AreaGameObject4 != null)
            Object.Destroy(AreaGameObject4);
        if (AreaGameObject5 != null)
            Object.Destroy(AreaGameObject5);
        // Destroys only this component, not its GameObject; Unity carries out the destruction at
        // the end of the frame.
        Object.Destroy(this);
    }

    private void DelayEffect() {
        EffectCount++;
        // Each card grows to 1.5 times its size over 0.1 s, staggered 0.02 s apart, then snaps
        // back to 1 rather than shrinking. The last card finishes at about 1.12 s, inside the 1.2
        // s gap before the next check.
        for (int i = 0; i < 52; i++) {
            int Index = i;
            InitCards[i].mTransform.DOScale(Vector3.one * 1.5f, 0.1f).SetDelay(i * 0.02f).OnComplete(() => { InitCards[Index].mTransform.localScale = Vector3.one; });
        }
    }

    public override void Update() {
        if (StartDelayEffect) {
            DelayTime -= Time.deltaTime;
            if (DelayTime < 0f) {
                // The first pulse comes at about 5.2 s and the second 1.2 s later. At about 7.6 s
                // EndEffect runs, and base.Update is skipped for that frame.
                if (EffectCount >= 2) {
                    StartDelayEffect = false;
                    EndEffect();
                    return;
                } else {
                    DelayTime = 1.2f;
                    DelayEffect();
                }
            }
        }

        base.Update();
    }

    private void OnDestroy() {
    }
}
