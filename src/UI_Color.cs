/*
 * Tweens an object's sprite between its starting color and a set color, enabling its collider
 * while a tween runs. Init must be called first to cache the components and the starting color
 * that both coroutines reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Color : MonoBehaviour
{
    public GameObject obj;
    public Color change_color;

    Color origin_color;

    public UI2DSprite sprite
    {
        get;
        set;
    }

    public TweenColor tween
    {
        get;
        set;
    }

    public Collider2D col2d
    {
        get;
        set;
    }

    public void Init()
    {
        sprite = obj.GetComponent<UI2DSprite>();
        tween = obj.GetComponent<TweenColor>();
        col2d = obj.GetComponent<Collider2D>();
        // Captured once, so ColorReturn always tweens back to the color the sprite had at Init.
        origin_color = sprite.color;
    }

    //色の設定

    public IEnumerator ColorChange(float time)
    {
        col2d.enabled = true;
        tween.from = origin_color;
        tween.to = change_color;
        tween.duration = time;
        // Reset before playing so a reused tween restarts from the new from color.
        tween.ResetToBeginning();
        tween.PlayForward();

        yield return new WaitForSeconds(time);
        col2d.enabled = false;
    }

    public IEnumerator ColorReturn(float time)
    {
        col2d.enabled = true;
        tween.from = change_color;
        tween.to = origin_color;
        tween.duration = time;
        tween.ResetToBeginning();
        tween.PlayForward();

        yield return new WaitForSeconds(time);
        col2d.enabled = false;
    }
}
