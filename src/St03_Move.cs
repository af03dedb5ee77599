/*
 * Holds clear and faild UnityEvents set in the inspector and an AreaMove method that takes an
 * integer.
 */
using UnityEngine;
using UnityEngine.Events;

public class St03_Move : MonoBehaviour {
    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    public void AreaMove(int num) {

    }
}
