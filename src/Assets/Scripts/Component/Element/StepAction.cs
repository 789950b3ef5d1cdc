/*
 * Records one move between card zones and can reverse it on the shared NewGamePage instance.
 * UodoStep picks a branch from the From and To zone codes, takes cards off the destination list
 * and puts them back on the source list, animates them with MoveTo, reverses the score change and
 * refreshes colliders. When IsResetWashedList is set, it calls PutAllOpenToWashed instead and the
 * other fields are ignored. ToString and StringToStepAction turn the five fields into an
 * underscore-separated string and back, in one fixed order. Undo assumes the moved cards are still
 * on top of the destination list.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 牌区之间的移动。-2：洗牌区 -1：明牌区 0-6：下牌区 7-10：集合区
    /// </summary>
    [System.Serializable]
    public class StepAction
    {
        /// <summary>
        /// When true, UodoStep ignores From, To and CardCount and only calls PutAllOpenToWashed.
        /// </summary>
        [XmlElement]
        public bool IsResetWashedList = false;
        /// <summary>
        /// True when the card left on top of the source column was face-down before the move; undo
        /// turns that card face-down again and takes back 5 points unless scoreMode is 3.
        /// </summary>
        [XmlElement]
        public bool PreCardIsBack = false;
        /// <summary>
        /// Number of cards moved; undo does nothing when it is 0 or less. Only the column-to-column
        /// branch and the wash-to-open branch read it as a count; the other branches always move
        /// exactly one card.
        /// </summary>
        [XmlElement]
        public int CardCount = 0;
        /// <summary>
        /// Zone code of the move's source, using the codes in the class summary; the default -2 is
        /// the wash zone.
        /// </summary>
        [XmlElement]
        public int From = -2;
        /// <summary>
        /// Zone code of the move's destination; when it equals From, undo does nothing unless
        /// IsResetWashedList is set.
        /// </summary>
        [XmlElement]
        public int To = -2;

        /// <summary>
        /// Public parameterless constructor, which XmlSerializer needs to create instances;
        /// StringToStepAction also starts from it.
        /// </summary>
        public StepAction()
        {
        }

        /// <summary>
        /// 将洗牌区的所有牌立刻放回明牌区
        /// </summary>
        public void PutAllOpenToWashed()
        {
            // Acts only when the open list is empty and the wash list has cards; in any other
            // state nothing changes, and the wash list is not cleared.
            if (NewGamePage.Instance.OpenCardsList.Count == 0 && NewGamePage.Instance.washedCardsList.Count > 0)
            {
                // Walks the wash list from its end, so the last washed card becomes the first open
                // card and the open order is the reverse of the wash order.
                for (int i = NewGamePage.Instance.washedCardsList.Count - 1; i >= 0; i--)
                {
                    PokerCard tempPoker = NewGamePage.Instance.washedCardsList[i];
                    tempPoker.IsInGamePool = true;
                    tempPoker.IsBack = false;
                    // Depth grows with position in the open list; with 3 washed cards, i=2 gets
                    // depth 5, i=1 gets 10 and i=0 gets 15.
                    tempPoker.CurrentDepth = (NewGamePage.Instance.washedCardsList.Count - 1 - i) * 5 + 5;
                    tempPoker.CardColumn = -1;
                    tempPoker.SetParent(NewGamePage.Instance.OpenListStorageTransform, SiblingSite.NotSite);
                    NewGamePage.Instance.OpenCardsList.Add(tempPoker);
                }
                // The open pile shows at most three cards fanned out; every card below the top
                // three is snapped, without animation, to the left slot at openCardPos minus
                // opencardAreaIntervalX.
                Vector3 basicPosition = NewGamePage.Instance.openCardPos;
                if (NewGamePage.Instance.OpenCardsList.Count >= 3)
                {
                    basicPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                    // Covers indices 0 to Count-4, so the top three cards are left for the
                    // animated layout below.
                    for (int i = 0; i < NewGamePage.Instance.OpenCardsList.Count - 3; i++)
                    {
                        if (NewGamePage.Instance.OpenCardsList[i].CurentPosition != basicPosition)
                        {
                            NewGamePage.Instance.OpenCardsList[i].TargetPosition = NewGamePage.Instance.OpenCardsList[i].CurentPosition = basicPosition;
                        }
                    }
                }
                // A single open card goes to the left slot.
                if (NewGamePage.Instance.OpenCardsList.Count == 1)
                {
                    Vector3 tempPosition;
                    {
                        tempPosition = new Vector3(NewGamePage.Instance.openCardPos.x - NewGamePage.Instance.opencardAreaIntervalX, NewGamePage.Instance.openCardPos.y);
                        NewGamePage.Instance.OpenCardsList[0].MoveTo(tempPosition, -1000, 0.15f, 0, false);
                    }
                }
                else if (NewGamePage.Instance.OpenCardsList.Count == 2)
                {
                    // With two cards, the first takes the left slot and the second the centre slot
                    // at openCardPos.
                    Vector3 tempPosition = new Vector3(NewGamePage.Instance.openCardPos.x - NewGamePage.Instance.opencardAreaIntervalX, NewGamePage.Instance.openCardPos.y);
                    NewGamePage.Instance.OpenCardsList[0].MoveTo(tempPosition, -1000, 0.15f, 0, false);
                    tempPosition = new Vector3(NewGamePage.Instance.openCardPos.x, NewGamePage.Instance.openCardPos.y);
                    NewGamePage.Instance.OpenCardsList[1].MoveTo(tempPosition, -1000, 0.15f, 0, false);
                }
                else if (NewGamePage.Instance.OpenCardsList.Count >= 3)
                {
                    {
                        Vector3 tempPosition;
                        for (int j = 0; j < 3; j++)
                        {
                            // Slot x is openCardPos.x + opencardAreaIntervalX * (j - 1), so j = 0,
                            // 1, 2 gives the left, centre and right slots.
                            tempPosition = new Vector3(NewGamePage.Instance.openCardPos.x + (NewGamePage.Instance.opencardAreaIntervalX * j) - NewGamePage.Instance.opencardAreaIntervalX, NewGamePage.Instance.openCardPos.y);
                            NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count - 3 + j].MoveTo(tempPosition, -1000, 0.15f, 0, false);
                        }
                    }
                }
                // Colliders are refreshed only after the open list holds its final contents.
                NewGamePage.Instance.RefreshOpenListCollider();
                // The wash list is cleared last because the loop above reads from it.
                NewGamePage.Instance.washedCardsList.Clear();
            }
        }

        /// <summary>
        /// 撤销一步操作
        /// </summary>
        public void UodoStep()
        {
            // Chooses between restoring a whole recycled wash pile and reversing a single
            // zone-to-zone move.
            if (IsResetWashedList)
            {
                PutAllOpenToWashed();//将洗牌区的所有牌立刻放回明牌区
            }
            else
            {
                // A move with equal zones or no cards has nothing to reverse.
                if (From != To && CardCount > 0)
                {
                    // Defaults used by branches that never set them: a depth of 5 is passed to
                    // MoveTo by the open-zone and collection-to-collection branches.
                    Vector3 tempPosition = Vector3.zero;
                    int pokerDepth = 5;
                    // Column to column: the last CardCount cards of column To are appended, in
                    // order, to column From, and only then removed from To.
                    if (From > -1 && From < 7 && To > -1 && To < 7)//下牌区到下牌区
                    {
                        PokerCard tempLastPoker;
                        // If column From still has cards, the run is placed below its current last
                        // card.
                        if (NewGamePage.Instance.DealCardsTotalList[From].Count > 0)//检查被移至下牌区列表是否有值
                        {
                            tempLastPoker = NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count - 1];
                            // Starting depth follows the column length; with 4 cards left, the
                            // first returned card gets CurrentDepth 520 and is passed depth 25 in
                            // MoveTo.
                            pokerDepth = NewGamePage.Instance.DealCardsTotalList[From].Count * 5;
                            if (PreCardIsBack)//如果源列表移出牌后要翻转未反转的牌
                            {
                                // Turns the card left on top of the source face-down again. The
                                // run then starts one dealcardAreaBackIntervalY below it instead
                                // of one dealcardAreaIntervalY.
                                tempLastPoker.OpenToBack(0.1f, 0);
                                if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                                {
                                    NewGamePage.Instance.ScoreChange(-5);
                                }
                                tempPosition = new Vector3(tempLastPoker.CurentPosition.x, tempLastPoker.CurentPosition.y - NewGamePage.Instance.dealcardAreaBackIntervalY);
                            }
                            else
                            {
                                tempPosition = new Vector3(tempLastPoker.CurentPosition.x, tempLastPoker.CurentPosition.y - NewGamePage.Instance.dealcardAreaIntervalY);
                            }
                            //按顺序将被移动的牌放入源列表
                            for (int i = 0; i < CardCount; i++)
                            {
                                // Index Count - CardCount + i walks the moved run from its lowest
                                // card to its top; with 10 cards in To and CardCount 3 it reads
                                // indices 7, 8 and 9.
                                PokerCard tempPoker = NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count - CardCount + i];
                                tempPoker.CurrentDepth = 500 + pokerDepth;
                                // The first card uses the offset chosen above, and each later card
                                // steps one dealcardAreaIntervalY further down.
                                if (i > 0)
                                {
                                    tempPosition -= new Vector3(0, NewGamePage.Instance.dealcardAreaIntervalY);
                                }
                                pokerDepth += 5;
                                // Column, parent and list are updated together so the card is
                                // fully owned by column From again.
                                tempPoker.CardColumn = From;
                                tempPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                                tempPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                                NewGamePage.Instance.DealCardsTotalList[From].Add(tempPoker);
                            }
                        }
                        else if (NewGamePage.Instance.DealCardsTotalList[From].Count == 0)//如果目标列表没值，即默认为初始列表，直接赋值
                        {
                            for (int i = 0; i < CardCount; i++)
                            {
                                PokerCard tempPoker = NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count - CardCount + i];
                                tempPosition = NewGamePage.Instance.dealCardsPosition + new Vector3(From * NewGamePage.Instance.dealcardAreaIntervalX, -NewGamePage.Instance.dealcardAreaIntervalY * i);
                                pokerDepth = 5 * (i + 1);
                                tempPoker.CurrentDepth = 500 + pokerDepth;
                                tempPoker.CardColumn = From;
                                tempPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                                tempPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                                NewGamePage.Instance.DealCardsTotalList[From].Add(tempPoker);
                            }
                        }
                        //从目标列表去除被移至源列表的牌
                        for (int i = 0; i < CardCount; i++)
                        {
                            // Removal comes after the copy loops because those loops index from
                            // the end of column To; each RemoveAt drops the current last card.
                            NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count - 1);
                        }
                    }
                    else if (From == -1 && To > -1 && To < 7)//明牌区到下牌区
                    {
                        // Open zone to column: only the top card of column To is moved back,
                        // whatever CardCount holds.
                        PokerCard tempPoker = NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count - 1];
                        // Left slot; this is the final target only when the open list holds just
                        // this card.
                        tempPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                        tempPoker.CardColumn = -1;
                        tempPoker.SetParent(NewGamePage.Instance.OpenListStorageTransform, SiblingSite.NotSite);
                        NewGamePage.Instance.OpenCardsList.Add(tempPoker);
                        NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count - 1);
                        NewGamePage.Instance.RefreshOpenListCollider();
                        // Takes back 5 points unless scoreMode is 3.
                        if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                        {
                            NewGamePage.Instance.ScoreChange(-5);
                        }
                        // With two open cards, the earlier one is retargeted to the left slot and
                        // the returned card slides to the centre.
                        if (NewGamePage.Instance.OpenCardsList.Count == 2)
                        {
                            NewGamePage.Instance.OpenCardsList[0].TargetPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                            tempPosition = NewGamePage.Instance.openCardPos;
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                        else if (NewGamePage.Instance.OpenCardsList.Count >= 3)
                        {
                            Vector3 tempEndPosition = NewGamePage.Instance.openCardPos + new Vector3(-NewGamePage.Instance.opencardAreaIntervalX, 0, 0);
                            // Cards below the top three are snapped to the left slot without
                            // animation.
                            for (int i = 0; i < NewGamePage.Instance.OpenCardsList.Count - 3; i++)
                            {
                                if (NewGamePage.Instance.OpenCardsList[i].CurentPosition != tempEndPosition)
                                {
                                    NewGamePage.Instance.OpenCardsList[i].TargetPosition = tempEndPosition;
                                    NewGamePage.Instance.OpenCardsList[i].CurentPosition = NewGamePage.Instance.OpenCardsList[i].TargetPosition;
                                }
                            }
                            // The break at i == 2 skips the top card, which is the returned card
                            // and is animated separately to the right slot below.
                            for (int i = 0; i < 3; i++)
                            {
                                if (i == 2)
                                {
                                    break;
                                }
                                // Moves the two cards under the top to the left and centre slots.
                                NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count - 3 + i].MoveTo(NewGamePage.Instance.openCardPos + new Vector3(NewGamePage.Instance.opencardAreaIntervalX * i - NewGamePage.Instance.opencardAreaIntervalX, 0, 0), -1000, 0.15f);
                            }
                            // Right slot at openCardPos plus one interval.
                            tempPosition = NewGamePage.Instance.openCardPos + new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0, 0);
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                        else
                        {
                            // The only open card goes to the left slot set above.
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                    }
                    else if (From == -1 && To > 6 && To < 11)//明牌区到集合区
                    {
                        // Maps zone codes 7 to 10 onto collection indices 0 to 3.
                        int collectionCardsNub = To - 7;
                        // The top card of that collection pile goes back to the open zone.
                        PokerCard tempPoker = NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub][NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].Count - 1];
                        tempPoker.CardColumn = -1;
                        tempPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                        tempPoker.SetParent(NewGamePage.Instance.OpenListStorageTransform, SiblingSite.NotSite);
                        NewGamePage.Instance.OpenCardsList.Add(tempPoker);
                        NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].Count - 1);
                        NewGamePage.Instance.RefreshOpenListCollider();
                        NewGamePage.Instance.RefreshCollectionListsCollider(To);
                        // Takes back 10 points, or 5 when scoreMode is 3.
                        if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                        {
                            NewGamePage.Instance.ScoreChange(-10);
                        }
                        else
                        {
                            NewGamePage.Instance.ScoreChange(-5);
                        }
                        // Same slot layout as the column branch above, except that the earlier
                        // card's CurentPosition is also snapped to the left slot.
                        if (NewGamePage.Instance.OpenCardsList.Count == 2)
                        {
                            NewGamePage.Instance.OpenCardsList[0].TargetPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0, 0);
                            NewGamePage.Instance.OpenCardsList[0].CurentPosition = NewGamePage.Instance.OpenCardsList[0].TargetPosition;
                            tempPosition = NewGamePage.Instance.openCardPos;
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                        else if (NewGamePage.Instance.OpenCardsList.Count >= 3)
                        {
                            Vector3 tempEndPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0, 0);
                            // Cards below the top three are snapped to the left slot.
                            for (int i = 0; i < NewGamePage.Instance.OpenCardsList.Count - 3; i++)
                            {
                                if (NewGamePage.Instance.OpenCardsList[i].CurentPosition != tempEndPosition)
                                {
                                    NewGamePage.Instance.OpenCardsList[i].TargetPosition = tempEndPosition;
                                    NewGamePage.Instance.OpenCardsList[i].CurentPosition = NewGamePage.Instance.OpenCardsList[i].TargetPosition;
                                }
                            }
                            // As above, the break leaves the top card, the returned one, for the
                            // right-slot move below.
                            for (int i = 0; i < 3; i++)
                            {
                                if (i == 2)
                                {
                                    break;
                                }
                                NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count - 3 + i].MoveTo(NewGamePage.Instance.openCardPos + new Vector3(NewGamePage.Instance.opencardAreaIntervalX * i - NewGamePage.Instance.opencardAreaIntervalX, 0, 0), -1000, 0.15f);
                            }
                            tempPosition = NewGamePage.Instance.openCardPos + new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                        else
                        {
                            tempPoker.MoveTo(tempPosition, pokerDepth, 0.2f, 0, false);
                        }
                    }
                    else if (From > -1 && From < 7 && To > 6 && To < 11)//下牌区到集合区
                    {
                        // Column to collection: the top card of the collection pile returns to
                        // column From.
                        int collectionCardsNub = To - 7;
                        PokerCard tempCollectionCardsLastPoker = NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub][NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].Count - 1];
                        // Placement follows the column branch: below the current last card when
                        // the column is not empty.
                        if (NewGamePage.Instance.DealCardsTotalList[From].Count > 0)//检查被移至下牌区列表是否有值
                        {
                            PokerCard tempDealCardsLastPoker = NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count - 1];
                            if (PreCardIsBack)//如果源列表移出牌后要翻转未反转的牌
                            {
                                // The card is turned face-down by setting IsBack directly, without
                                // the OpenToBack animation, and its back collider is disabled.
                                tempDealCardsLastPoker.IsBack = true;
                                tempDealCardsLastPoker.CardBackBoxCollider2D.enabled = false;
                                if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                                {
                                    NewGamePage.Instance.ScoreChange(-5);
                                }
                                tempPosition = new Vector3(tempDealCardsLastPoker.CurentPosition.x, tempDealCardsLastPoker.CurentPosition.y - NewGamePage.Instance.dealcardAreaBackIntervalY);
                            }
                            else
                            {
                                tempPosition = new Vector3(tempDealCardsLastPoker.CurentPosition.x, tempDealCardsLastPoker.CurentPosition.y - NewGamePage.Instance.dealcardAreaIntervalY);
                            }
                            // The returned card gets depth one step above the column's last card;
                            // a last card at depth 20 gives 25.
                            tempCollectionCardsLastPoker.CurrentDepth = 500;
                            pokerDepth = tempDealCardsLastPoker.CurrentDepth + 5;
                            tempCollectionCardsLastPoker.CardColumn = From;
                            tempCollectionCardsLastPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                            tempCollectionCardsLastPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                            NewGamePage.Instance.DealCardsTotalList[From].Add(tempCollectionCardsLastPoker);
                            NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].Count - 1);
                            // Takes back 10 points, or 5 when scoreMode is 3.
                            if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                            {
                                NewGamePage.Instance.ScoreChange(-10);
                            }
                            else
                            {
                                NewGamePage.Instance.ScoreChange(-5);
                            }
                            // RefreshCollectionListsCollider is passed the zone code To, not the
                            // collection index.
                            NewGamePage.Instance.RefreshCollectionListsCollider(To);
                        }
                        else if (NewGamePage.Instance.DealCardsTotalList[From].Count == 0)//如果目标列表没值，即默认为初始列表，直接赋值
                        {
                            // An empty column takes the card at its top slot with depth 5.
                            tempPosition = NewGamePage.Instance.dealCardsPosition + new Vector3(NewGamePage.Instance.dealcardAreaIntervalX * From, 0);
                            tempCollectionCardsLastPoker.CurrentDepth = 500;
                            pokerDepth = 5;
                            tempCollectionCardsLastPoker.CardColumn = From;
                            tempCollectionCardsLastPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                            tempCollectionCardsLastPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                            NewGamePage.Instance.DealCardsTotalList[From].Add(tempCollectionCardsLastPoker);
                            NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[collectionCardsNub].Count - 1);
                            if (Assets.Scripts.Data.GameData.Instance.scoreMode != 3)
                            {
                                NewGamePage.Instance.ScoreChange(-10);
                            }
                            else
                            {
                                NewGamePage.Instance.ScoreChange(-5);
                            }
                            NewGamePage.Instance.RefreshCollectionListsCollider(To);
                        }
                    }
                    else if (From > 6 && From < 11 && To > -1 && To < 7)//集合区到下牌区
                    {
                        // Collection to column: the top card of column To returns to collection
                        // pile From - 7, at the spot given by EndPositionGet.
                        int sourceCollectionCardsNub = From - 7;
                        PokerCard tempPoker = NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count - 1];
                        tempPosition = NewGamePage.Instance.EndPositionGet(sourceCollectionCardsNub);
                        tempPoker.CurrentDepth = 500;
                        // Depth goes one step above the pile; a pile of 2 gives 15, and an empty
                        // pile keeps the default 5.
                        if (NewGamePage.Instance.CollectionCardsTotalList[sourceCollectionCardsNub].Count > 0)
                        {
                            pokerDepth = NewGamePage.Instance.CollectionCardsTotalList[sourceCollectionCardsNub].Count * 5 + 5;
                        }
                        // CardColumn takes the collection zone code From (7 to 10).
                        tempPoker.CardColumn = From;
                        tempPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                        tempPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                        NewGamePage.Instance.CollectionCardsTotalList[sourceCollectionCardsNub].Add(tempPoker);
                        NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count - 1);
                        // Adds back 5 points when scoreMode is 3 and 10 otherwise.
                        if (Assets.Scripts.Data.GameData.Instance.scoreMode == 3)
                        {
                            NewGamePage.Instance.ScoreChange(5);
                        }
                        else
                        {
                            NewGamePage.Instance.ScoreChange(10);
                        }
                        NewGamePage.Instance.RefreshCollectionListsCollider(From);
                    }
                    else if (From > 6 && From < 11 && To > 6 && To < 11)//集合区到集合区
                    {
                        // Collection to collection: the top card of pile To - 7 returns to pile
                        // From - 7. The score is unchanged and the default depth 5 is used.
                        int sourceCollectionCardsNub = From - 7;
                        PokerCard tempPoker = NewGamePage.Instance.CollectionCardsTotalList[To - 7][NewGamePage.Instance.CollectionCardsTotalList[To - 7].Count - 1];
                        tempPosition = NewGamePage.Instance.EndPositionGet(sourceCollectionCardsNub);
                        tempPoker.CardColumn = From;
                        tempPoker.MoveTo(tempPosition, pokerDepth, 0.15f, 0, true);
                        tempPoker.SetParent(NewGamePage.Instance.SelectListStorageTransform, SiblingSite.NotSite);
                        NewGamePage.Instance.CollectionCardsTotalList[sourceCollectionCardsNub].Add(tempPoker);
                        NewGamePage.Instance.CollectionCardsTotalList[To - 7].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[To - 7].Count - 1);
                        NewGamePage.Instance.RefreshCollectionListsCollider(From);
                        // Both piles change, so both colliders are refreshed.
                        NewGamePage.Instance.RefreshCollectionListsCollider(To);
                    }
                    else if (From == -2 && To == -1)//洗牌区到明牌区：把明牌区顶部的牌放回洗牌区
                    {
                        // Wash to open: up to CardCount cards are taken from the top of the open
                        // list; the guard stops early once the open list is empty.
                        for (int i = 0; i < CardCount; i++)
                        {
                            if (NewGamePage.Instance.OpenCardsList.Count > 0)
                            {
                                PokerCard tempPoker = NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count - 1];
                                // Marks the card as out of the game pool, the reverse of what
                                // PutAllOpenToWashed sets.
                                tempPoker.IsInGamePool = false;
                                tempPosition = NewGamePage.Instance.initCardPos;
                                tempPoker.CurrentDepth = 500 + i * 5;
                                tempPoker.CardColumn = From;
                                // Turns the card face-down while it moves back to initCardPos.
                                tempPoker.OpenToBack(tempPosition, pokerDepth, 0.1f, 0, null, true);
                                // The top open card is appended to the wash list first.
                                NewGamePage.Instance.washedCardsList.Add(tempPoker);
                                NewGamePage.Instance.OpenCardsList.RemoveAt(NewGamePage.Instance.OpenCardsList.Count - 1);
                            }
                        }
                        NewGamePage.Instance.RefreshOpenListCollider();
                        NewGamePage.Instance.RefreshWashedCardListCollider();
                        // The cards still in the open pile are laid out again: one card is snapped
                        // to the left slot.
                        if (NewGamePage.Instance.OpenCardsList.Count == 1)
                        {
                            tempPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                            NewGamePage.Instance.OpenCardsList[0].CurentPosition = NewGamePage.Instance.OpenCardsList[0].TargetPosition = tempPosition;
                        }
                        else if (NewGamePage.Instance.OpenCardsList.Count == 2)
                        {
                            // With two cards, the first snaps left and the second slides to the
                            // centre.
                            tempPosition = NewGamePage.Instance.openCardPos - new Vector3(NewGamePage.Instance.opencardAreaIntervalX, 0);
                            NewGamePage.Instance.OpenCardsList[0].CurentPosition = NewGamePage.Instance.OpenCardsList[0].TargetPosition = tempPosition;
                            tempPosition = NewGamePage.Instance.openCardPos;
                            NewGamePage.Instance.OpenCardsList[1].MoveTo(tempPosition, -1000, 0.15f, 0, false);
                        }
                        else if (NewGamePage.Instance.OpenCardsList.Count >= 3)
                        {
                            // With three or more, only the top three are moved, into the left,
                            // centre and right slots; lower cards keep their positions.
                            for (int i = 0; i < 3; i++)
                            {
                                NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count - 3 + i].MoveTo(NewGamePage.Instance.openCardPos + new Vector3(NewGamePage.Instance.opencardAreaIntervalX * i - NewGamePage.Instance.opencardAreaIntervalX, 0, 0), -1000, 0.15f, 0, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes From_To_CardCount_PreCardIsBack_IsResetWashedList, for example
        /// "-2_-1_3_False_False"; StringToStepAction reads this same order.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}_{3}_{4}", From, To, CardCount, PreCardIsBack, IsResetWashedList);
        }

        /// <summary>
        /// Parses the five underscore-separated fields in ToString order and ignores any extra
        /// fields. Fewer than five fields cause an IndexOutOfRangeException, and a field that is
        /// not a number or True/False causes a FormatException from int.Parse or bool.Parse.
        /// </summary>
        public static StepAction StringToStepAction(string stepstring)
        {
            StepAction stepAction = new StepAction();
            string[] strarray = stepstring.Split('_');
            stepAction.From = int.Parse(strarray[0]);
            stepAction.To = int.Parse(strarray[1]);
            stepAction.CardCount = int.Parse(strarray[2]);
            stepAction.PreCardIsBack = bool.Parse(strarray[3]);
            stepAction.IsResetWashedList = bool.Parse(strarray[4]);
            return stepAction;
        }
    }
}
