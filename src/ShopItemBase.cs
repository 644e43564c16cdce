/*
 * Base type for the shop list items, which ShopController redraws through UpdateView.
 */
using UnityEngine;

public abstract class ShopItemBase : MonoBehaviour
{
    public abstract void UpdateView();
}
