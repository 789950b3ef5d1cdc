using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

/// <summary>
/// Base of the win animations that NewGamePage adds to UIParent. StartEffect collects the 52
/// cards from the foundations, 13 a foundation in foundation order; a subclass lays them out and
/// calls EndEffect when done, which hands on to NewGamePage.WinGame (unlock rotation, then the win
/// panel) and removes the animation with its card containers.
/// </summary>
public class GameOverAnimation : MonoBehaviour
{
    public List<PokerCard> InitCards = new List<PokerCard>();

    // Set by a subclass while its timed part runs in Update.
    public bool StartDelayEffect;

    // The card containers that NewArea made.
    protected List<GameObject> Areas = new List<GameObject>();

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
        for (int i = 0; i < Areas.Count; i++)
        {
            Areas[i].SetActive(false);
        }
        NewGamePage.Instance.WinGame();
        DestroyGameObject();
    }

    public virtual void DestroyGameObject()
    {
        for (int i = 0; i < Areas.Count; i++)
        {
            Destroy(Areas[i]);
        }
        Destroy(this);
    }

    /// <summary>
    /// A card container as SquareAnimation makes them: a copy of the selection storage under the
    /// animation transform, at the given place.
    /// </summary>
    protected Transform NewArea(Vector3 position)
    {
        GameObject area = Object.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        area.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        area.transform.localPosition = position;
        area.transform.localScale = Vector3.one;
        Areas.Add(area);
        return area.transform;
    }
}
