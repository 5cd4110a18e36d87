/*
 * Pooled milk/fruit pickup whose disable plays a short glow burst: the glow scales to 2.3 and
 * slides 0.3 along local z while the milk body is hidden. Then the base disable parks it, and the
 * glow and body are restored.
 */
using DG.Tweening;
using UnityEngine;

public enum FruitType
{
    Chocolate, Strawberry, Banana
}

public class FruitObject : PlatformObject
{
    public FruitType FruitType;
    public Transform GlowTransform;
    public Transform MilkBodyTransform;
    Vector3 mGlowInitialPos, mGlowInitialScale;
    readonly Vector3 mGrowScale = new Vector3(2.3f, 2.3f, 2.3f);

    public override void DisableObject()
    {
        // Captured before tweening so ResetGlow can undo the burst once the sequence completes.
        mGlowInitialPos = GlowTransform.localPosition;
        mGlowInitialScale = GlowTransform.localScale;
        MilkBodyTransform.localScale = Vector3.zero;

        var sequence = DOTween.Sequence();
        sequence.Append(GlowTransform.DOScale(mGrowScale, 0.05f));
        sequence.Insert(0, GlowTransform.DOLocalMove(new Vector3(GlowTransform.localPosition.x, GlowTransform.localPosition.y, GlowTransform.localPosition.z + 0.3f), 0.05f));
        sequence.OnComplete(() =>
        {
            base.DisableObject();
            ResetGlow();
        });
    }

    public void DisableObjectWhenPlayerCollected()
    {
        mGlowInitialPos = GlowTransform.localPosition;
        mGlowInitialScale = GlowTransform.localScale;
        MilkBodyTransform.localScale = Vector3.zero;

        var sequence = DOTween.Sequence();
        sequence.Append(GlowTransform.DOScale(mGrowScale, 0.1f));
        sequence.Insert(0, GlowTransform.DOLocalMove(new Vector3(GlowTransform.localPosition.x, GlowTransform.localPosition.y, GlowTransform.localPosition.z + 0.3f), 0.1f));
        sequence.OnComplete(() =>
        {
            base.DisableObject();
            // After the player collects it, the object stays marked Activated even though the base
            // call parked it at y -500. This path also takes 0.1 s instead of 0.05 s.
            ObjectStatus = ObjectStatus.Activated;
            ResetGlow();
        });
    }

    void ResetGlow()
    {
        GlowTransform.localPosition = mGlowInitialPos;
        GlowTransform.localScale = mGlowInitialScale;
        MilkBodyTransform.localScale = Vector3.one;
    }

}
