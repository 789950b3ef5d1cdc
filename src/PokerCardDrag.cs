/*
 * Drag handler for a poker card. Instead of moving its own transform, it moves every selected card
 * in NewGamePage by each pointer delta, and it treats each release as a click on its card.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PokerCardDrag : Button_Drag
{
    public Assets.Scripts.Component.Element.PokerCard PokerCard;


    public override void OnDragDelta(Vector3 delta)
    {
        // Marks the card as dragged even when no card is selected.
        PokerCard.DragOrNot = true;

        if (NewGamePage.Instance.SelectedCardsList.Count > 0)
        {
            for (int i = 0; i < NewGamePage.Instance.SelectedCardsList.Count; i++)
            {
                NewGamePage.Instance.SelectedCardsList[i].CurentPosition += delta;
            }
        }
    }

    /// <summary>
    /// OnCardClick runs even when IsEnable is false, because only the base call checks that flag.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        PokerCard.OnCardClick();
    }
}
