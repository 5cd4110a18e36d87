/*
 * Runs the startup loading screen. Start staggers the entry tweens and scales in the header and
 * tagline. When the fade animation on one image completes, it loads "scnGame" asynchronously.
 * While loading, it drives the slider and the percent text, and it lets the scene activate once
 * Unity reports 0.9 progress.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public RectTransform Header;
    public RectTransform IyilikleBeslenText;

    public Transform PrivoliaImage;
    public Transform SutPesindeImage;
    public Transform SutPesindeForwardTransform;

    public Transform IsteYolculukText;
    public Transform IsteYolculukForwardTransform;

    public Transform BananeChocolateText;
    public Transform BananeChocolateForwardTransform;

    public Slider LoadingBarSlider;
    public Transform LoadingBarSliderForwardTransform;
    public Text LoadingValueText;

    AsyncOperation ao;
    private void Start()
    {
        // Delays of 0.2, 0.4, 0.6 and 0.8 s start the four slides 0.2 s apart; each slide moves a
        // single world axis to its target's position.
        SutPesindeImage.DOMoveX(SutPesindeForwardTransform.position.x, 0.4f).SetEase(Ease.InCubic).SetDelay(0.2f);
        IsteYolculukText.DOMoveY(IsteYolculukForwardTransform.position.y, 0.4f).SetEase(Ease.InCubic).SetDelay(0.4f);
        BananeChocolateText.DOMoveY(BananeChocolateForwardTransform.position.y, 0.4f).SetEase(Ease.InCubic).SetDelay(0.6f);
        LoadingBarSlider.transform.DOMoveY(LoadingBarSliderForwardTransform.position.y, 0.4f).SetEase(Ease.InCubic).SetDelay(0.8f);

        // The scene load starts only from the fade's completion callback, so the splash always
        // plays out first.
        PrivoliaImage.GetComponent<FadeInOut>().StartAnimation().AnimationCompleted(StartNextScene);

        Header.DOScale(1, 0.5f);
        IyilikleBeslenText.DOScale(1, 0.3f).SetDelay(0.7f);

    }

    public void StartNextScene()
    {
        StartCoroutine(AsynchronousLoad("scnGame"));
    }

    public IEnumerator AsynchronousLoad(string scene)
    {
        // Yields one frame before starting the load.
        yield return null;

        ao = SceneManager.LoadSceneAsync(scene);
        // With activation disabled, Unity holds progress at 0.9 and isDone stays false until
        // activation is allowed.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            //progres 0.9 oluyor
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            // Progress is divided by 0.9 so the held 0.9 reads as full; for example, 0.45 becomes
            // 0.5. Clamp01 keeps the result between 0 and 1.
            LoadingBarSlider.value = progress;

            int percentValue = (int)(progress * 100f);
            // The percent sign comes before the number, and the int cast truncates; for example,
            // 0.505 shows "%50".
            string progressPercentValue = "%" + percentValue;
            LoadingValueText.text = progressPercentValue;

            //%100 oldukðunda burayý aktif ediyoruz ve yeni sahneye geçiyoruz
            if (ao.progress == 0.9f)
            {
                // Once activation is allowed, the loop keeps running until isDone turns true and
                // the new scene replaces this one.
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
