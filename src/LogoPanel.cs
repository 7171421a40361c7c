/*
 * Fades the logo in from transparent over two seconds, then loads the main scene asynchronously.
 * Once the scene has loaded, it destroys its own object, shows the start panel and begins loading
 * an interstitial ad. Awake builds the fade paused, and Start plays it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoPanel : MonoBehaviour
{
    public Image background;
    private Tweener bgTweener;
    public Image logo;
    private Tweener logoTweener;
    public Image mask;
    private Tweener maskTweener;

    void Awake()
    {
        logo.color = new Color(1, 1, 1, 0);
        logoTweener = logo.DOFade(1, 2f);
        logoTweener.Pause();
        logoTweener.onComplete = () => 
        {
            base.StartCoroutine(ToMainScene());
            logoTweener.SetAutoKill(true);
        };
    }

    private void Start()
    {
        logoTweener.PlayForward();
    }

    IEnumerator ToMainScene()
    {
        yield return SceneManager.LoadSceneAsync("MainScene");
        // These steps run only after the scene has finished loading.
        this.gameObject.SetActive(false);
        Destroy(gameObject);
        UIManager.instance.startPanel.ShowStartPanel();
        IronAdManager.instance.loadInterstitial();

    }
}
