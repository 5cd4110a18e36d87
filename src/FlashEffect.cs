/*
 * Shows a short flash each time the main controller raises OnHitObstacle: the image grows from
 * zero to scale 120 in 0.12 s while fading in, then hides. Initialize hides the image and
 * subscribes, and OnDestroy unsubscribes.
 */
using DG.Tweening;
using UnityEngine;

public class FlashEffect : BrateNixBehaviour
{
    private Vector3 mMaxImageSize = new Vector3(120, 120, 120);

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);
        this.Image.enabled = false;
        this.MainController.OnHitObstacle += Flash;
    }

    public void Flash()
    {
        RectTransform.localScale = Vector3.zero;

        Image.color = new Color(255, 255, 255, 0);
        Image.enabled = true;

        var seq = DOTween.Sequence();
        // This OnComplete belongs to the scale tween, so the image hides at 0.12 s, after the fade
        // from 0.01 s to 0.11 s is done.
        seq.Append(RectTransform.DOScale(mMaxImageSize, 0.12f).OnComplete(() => {
            Image.enabled = false;
        }));

        // flash core in
        seq.Insert(0.01f, Image.DOFade(1, 0.10f));
    }

    private void OnDestroy()
    {
        if (this.GameManager != null)
        {
            this.MainController.OnHitObstacle -= Flash;
        }
    }
}
