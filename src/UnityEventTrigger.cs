/*
 * Relays mouse events on this object's collider to UnityEvents set in the Inspector. state_flg
 * remembers a press, so hold and exit events fire only while the button is down.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventTrigger : MonoBehaviour {

    [SerializeField] private UnityEvent On_Press;
    [SerializeField] private UnityEvent On_Release;
    [SerializeField] private UnityEvent On_Hold;
    [SerializeField] private UnityEvent On_Exit;
    bool  state_flg;

    void OnMouseDown(){
        if (!state_flg){
            state_flg = true;
        }
        On_Press.Invoke();
    }

    void OnMouseUp(){
        if (state_flg){
            state_flg = false;
        }
        On_Release.Invoke();
    }

    void OnMouseOver(){
        if (state_flg) {
            On_Hold.Invoke();
        }
    }

    /// <summary>
    /// Leaving while pressed ends the hold, but a later release still fires On_Release.
    /// </summary>
    void OnMouseExit(){
        if (state_flg){
            state_flg = false;
            On_Exit.Invoke();
        }
    }
}
