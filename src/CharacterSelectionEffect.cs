/*
 * Plays a short selection effect: Play shows the object and starts particle emission, then a
 * DOTween sequence spins and lifts it, and Stop, run when the spin ends, stops emission and hides
 * the object.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterSelectionEffect : BrateNixBehaviour
{
    public ParticleSystem ShineParticle;

    private Vector3 mRotateValues;
    private Sequence mSequence;

    private float mMaxHeight = 1.5f;
    public void Play()
    {
       
        gameObject.SetActive(true);
        ShineParticle.enableEmission = true;
        Rotate();

    }

    private void Rotate()
    {
        // Killing the old sequence lets Play restart the effect from the origin instead of running
        // two spins on one transform.
        if (mSequence != null)
        {
            mSequence.Kill();
        }
       
        Transform.localPosition = Vector3.zero;
           

        mRotateValues = new Vector3(0, 2000, 0);
        mSequence = DOTween.Sequence();
        mSequence.Append(Transform.DORotate(mRotateValues, 2f, RotateMode.FastBeyond360).OnComplete(Stop));
        mSequence.Insert(0.01f, Transform.DOLocalMoveY(mMaxHeight, 3f)).OnComplete(() => { Transform.localPosition = Vector3.zero; });


    }



    

    private void Stop()
    {
        ShineParticle.enableEmission = false;
        gameObject.SetActive(false);
    }
}
