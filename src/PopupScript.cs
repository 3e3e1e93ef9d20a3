/*
 * Shows and hides a popup with NGUI scale tweens. MySetActive acts only when the requested state
 * differs from the tracked one. Showing places objPoup at local (0, 0, -1), activates it, and
 * tweens this object's scale up to 1. Hiding tweens it down to 0.1; when the tween finishes,
 * objPoup is deactivated and moved to world position (1700, 1700, 0). OnOK and OnCancel hide the
 * popup first, then invoke their callbacks if set.
 */
using UnityEngine;
using System.Collections;

public class PopupScript : MonoBehaviour {

    public delegate void OnButton();
    public OnButton m_DelegateOnOk;
    public OnButton m_DelegateOnCancel;
    public UITweener.Method tweenmethod = UITweener.Method.BounceIn;
    public GameObject objPoup;

    /// <summary>
    /// Starts false, so a first MySetActive(false) does nothing.
    /// </summary>
    private bool bactive;

    void Awake()
    {
        m_DelegateOnOk = null;
    }

    void Update()
    {
    }

    private void PopupTweenScale(bool bactive)
    {
        this.bactive = bactive;

        if (bactive == true)
        {
            objPoup.transform.localPosition = new Vector3(0, 0, -1);
            objPoup.SetActive(true);
        }

        // A TweenScale component must sit on this GameObject; both branches use ts without a null
        // check.
        TweenScale ts = gameObject.GetComponent(typeof(TweenScale)) as TweenScale;
        if (bactive)
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
            ts.ignoreTimeScale = true;
            ts.method = tweenmethod;
            // EaseIn starts at 0.7 and takes 0.3 s; any other method, including the default
            // BounceIn, starts at 0.5 and takes 0.7 s.
            if (tweenmethod == UITweener.Method.EaseIn)
            {
                ts.value = new Vector3(.7f, .7f, .7f);
                TweenScale.Begin(gameObject, .3f, new Vector3(1, 1, 1));
            }
            else
            {
                ts.value = new Vector3(.5f, .5f, .5f);
                TweenScale.Begin(gameObject, .7f, new Vector3(1, 1, 1));
            }
        }
        else
        {
            ts.method = UITweener.Method.EaseInOut;
            ts.value = new Vector3(1f, 1f, 1f);
            TweenScale.Begin(gameObject, .2f, new Vector3(0.1f, 0.1f, 0.1f));
            ts.AddOnFinished(new EventDelegate(this, "OnFinished"));
        }
    }

    private void OnFinished(UITweener tween)
    {
        // If the popup is shown again before the hide tween ends, bactive is true and objPoup
        // stays active.
        if (!bactive && objPoup != null)
        {
            objPoup.SetActive(false);
            objPoup.transform.position = new Vector3(1700, 1700, 0);
        }
    }

    public void OnOK()
    {
        // Hidden before the callback runs, so a callback that calls MySetActive(true) reopens it.
        MySetActive(false);
        if (m_DelegateOnOk != null)
        {
            m_DelegateOnOk();
        }
    }

    public void OnCancel()
    {
        MySetActive(false);
        if (m_DelegateOnCancel != null)
        {
            m_DelegateOnCancel();
        }
    }

    public void MySetActive(bool bactive)
    {
        if (this.bactive != bactive)
        {
            PopupTweenScale(bactive);
        }
    }


    /// <summary>
    /// Accumulates scaled Time.deltaTime each frame, then hides the popup. For example, time 2 at
    /// 60 fps takes about 120 frames. With a time scale of 0 it never finishes, unlike the tweens,
    /// which ignore time scale.
    /// </summary>
    IEnumerator deley_routine(float time)
    {
        float timer = 0;

        while (timer < time)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        PopupTweenScale(false);
    }
}
