/*
 * Fires Inspector-set events when a collision or trigger involves an object whose name matches one
 * in target. object_name holds the last name seen on enter and is cleared on any exit. Stay events
 * fire only while it is not empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UnityPhysicsTrigger : MonoBehaviour {
    
    [SerializeField] List<GameObject> target;
    [SerializeField] private UnityEvent Enter_Event;
    [SerializeField] private UnityEvent Stay_Event;
    [SerializeField] private UnityEvent Exit_Event;

    public string object_name { get; set; }

    void Awake(){
        object_name = string.Empty;
    }

    void OnCollisionEnter(Collision obj){
        object_name = obj.transform.name;
        // Matching is by name only, so any object that shares a target's name counts. A name
        // listed twice fires the event twice.
        for (int i = 0; i < target.Count; i++) {
            if (object_name == target[i].transform.name) {
                Enter_Event.Invoke();
            }
        }
    }

    void OnCollisionStay(Collision obj)
    {
        if (obj!=null)
        {
            object_name = obj.transform.name;
        }

        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty)
            {
                Stay_Event.Invoke();
            }

        }
    }

    void OnCollisionExit(Collision obj)
    {
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name)
            {

                Exit_Event.Invoke();
            }
        }
    }

    void OnTriggerEnter(Collider obj) {
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++) {
            if (object_name == target[i].transform.name) {
                Enter_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// Unlike the collision version, this does not refresh object_name. After any exit, even of an
    /// object that is not a target, stay events stop until the next trigger enter.
    /// </summary>
    void OnTriggerStay(Collider obj){
        for (int i = 0; i < target.Count; i++) {
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty) {
                Stay_Event.Invoke();
            }
        }
    }

    void OnTriggerExit(Collider obj) {
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++) {
            if (obj.transform.name == target[i].transform.name) {
                Exit_Event.Invoke();
            }
        }
    }
}
