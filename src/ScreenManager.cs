using UnityEngine;

/// <summary>
/// Shows one of the stage's screens at a time and holds the screen blocker and the characters that
/// stand on the screens, with their faces and arms.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public GameObject[] screens;
    public GameObject blocker;
    public int now_screen { get; set; }

    [Space(16)]
    public GameObject sc03_zou;
    public GameObject[] sc03_zou_face;
    public GameObject[] sc03_zou_arm;
    public GameObject[] sc03_kangaru_face;
    public GameObject sc04_zou;
    public GameObject[] sc04_zou_face;
    public GameObject[] sc04_zou_arm;
    public GameObject sc04_mom;
    public GameObject[] sc04_mom_face;
    public GameObject[] sc04_hamu_face;
    public GameObject[] sc04_hamu_arm;
    public GameObject[] sc07_bear_face;
    public GameObject[] sc08_santa_face;
    public GameObject[] sc08_santa_arm;
    public GameObject sc08_octopus;
    public GameObject sc08_octopus_02;
    public GameObject[] sc08_octopus_face;
    public GameObject[] sc08_octopus_face_02;
    public GameObject sc08_octopus_mouth_02;
    public GameObject sc08_dolphin;
    public GameObject[] sc08_dolphin_face;

    public void InitScreen()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(false);
        }
    }

    public void ScreenMove(int num)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(i == num);
        }
        now_screen = num;
    }

    /// <summary>
    /// The shown screen's name is the location label.
    /// </summary>
    public string GetLocationName()
    {
        return screens[now_screen].name;
    }
}
