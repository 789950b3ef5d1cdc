/*
 * Plain data pair of a name and a content string.
 */
using UnityEngine;

public class WinDealClass
{
    public string name;
    public string content;
}
