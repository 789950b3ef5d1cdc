using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

/// <summary>
/// Base of the win animations that NewGamePage adds to UIParent. StartEffect collects the 52
/// cards from the foundations; a subclass lays them out and calls EndEffect when done, which
/// hands on to NewGamePage.WinGame (unlock rotation, then the win panel) and removes the
/// animation.
/// </summary>
public class GameOverAnimation : MonoBehaviour
{
    public List<PokerCard> InitCards = new List<PokerCard>();

    // Set by a subclass while its timed part runs in Update.
    public bool StartDelayEffect;

    public virtual void StartEffect()
    {
        InitCards.Clear();
        List<List<PokerCard>> foundations = NewGamePage.Instance.CollectionCardsTotalList;
        for (int i = 0; i < foundations.Count; i++)
        {
            InitCards.AddRange(foundations[i]);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void EndEffect()
    {
        StartDelayEffect = false;
        NewGamePage.Instance.WinGame();
        DestroyGameObject();
    }

    public virtual void DestroyGameObject()
    {
        Destroy(this);
    }

    /// <summary>
    /// For an animation without a timed part of its own: ends it after the given seconds.
    /// </summary>
    protected IEnumerator EndEffectAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        EndEffect();
    }
}
