using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class FinishAdsInfinityDuals : MonoBehaviour, IFinishAds {
    
    public string[] bossMent = { "골프좋아하는가?", "비지니스를 잘하려면..", "골프를 배우시게!"};

    [SerializeField]
    private Image _screenShot;
    [SerializeField]
    private Sprite[] _sprite;
    
    /// <summary>
    /// Checked once per frame swap, so stopAnimation ends the loop up to 0.1 seconds later.
    /// _animatingCount is never reset, so a restart resumes from the last frame; with 3 sprites the
    /// index runs 0, 1, 2, 0.
    /// </summary>
    private bool _isAnimating;
    private int _animatingCount = 0;
    
    public void startAnimation() {
        _isAnimating = true;
        StartCoroutine("animating");
    }

    public void stopAnimation() {
        _isAnimating = false;
    }

    IEnumerator animating() {
        while (_isAnimating) {
            _screenShot.sprite = _sprite[_animatingCount];
            _animatingCount++;
            if (_animatingCount >= _sprite.Length) {
                _animatingCount = 0;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void MoveToStore(string _campainName) {
        string gameId = "com.example.puttgame";
        string EVENT_NAME = "clickLocalAds";

        Dictionary<string, object> leveldetail = new Dictionary<string, object>();

        leveldetail.Add("type", _campainName);
        leveldetail.Add("id", gameId);

        Analytics.CustomEvent(EVENT_NAME, leveldetail);

        Application.OpenURL("market://details?id=" + gameId + "&referrer=utm_source%3Dsamplestudio%26utm_campaign%3D" + _campainName);

    }
}
