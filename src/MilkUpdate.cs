/*
 * Shows or hides one fruit slot. UpdateUI opens its canvas group, sets the sprite and position and
 * scales it up over 0.25 s; ClearUI closes the group and sets its scale to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MilkUpdate : BrateNixBehaviour
{
    public void UpdateUI(Sprite sprite,Vector2 position)
    {
        BrateNixUtility.Open(CanvasGroup);
        transform.DOScale(Vector3.one, 0.25f);
        Image.sprite = sprite;
        RectTransform.anchoredPosition = position;
    }

    public void ClearUI()
    {
        BrateNixUtility.Close(CanvasGroup);
        transform.localScale = Vector3.zero;
    }
}
