/*
 * Plays a one-shot burst: the mesh scales from zero to 1.5 in 0.1 s while its tint alpha fades
 * from 0.3 to 0 between 0.01 s and 0.16 s, and the renderer is hidden when the sequence ends.
 */
using DG.Tweening;
using UnityEngine;

public class Explode : BrateNixBehaviour
{
    private Vector3 mExplodeScale = new Vector3(1.5f, 1.5f, 1.5f);
    private float mCurrentAlpha = 1;

    public void StartExplode()
    {
	    Transform.localScale = Vector3.zero;        
        MeshRenderer.sharedMaterial.DOFade(0.3f, "_TintColor", 0);
	    MeshRenderer.enabled = true;
        
	    var seq = DOTween.Sequence();
        seq.Append(Transform.DOScale(mExplodeScale, 0.1f)).OnComplete( () => {
			MeshRenderer.enabled = false;    
        });
		seq.Insert(0.01f, MeshRenderer.sharedMaterial.DOFade(0f, "_TintColor", 0.15f));
    }
}
