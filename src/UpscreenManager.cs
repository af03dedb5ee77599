using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the close-up views by name. now_up names the open one and prev_up the one it was opened
/// over, so Back can step one view back; an empty name means none.
/// </summary>
public class UpscreenManager : MonoBehaviour
{
    public List<GameObject> objects;
    public GameObject blocker;
    public string now_up { get; set; } = string.Empty;
    public string prev_up { get; set; } = string.Empty;

    // Open and closed views of the pieces in the close-ups: index 0 is the open one.
    [Space(16)]
    public GameObject[] sc00_post_open;
    public GameObject[] sc00_drawer_open;
    public GameObject[] sc00_fauset_open;
    public GameObject[] sc02_door_open;
    public GameObject[] sc04_drawer_open;
    public GameObject[] sc07_box_open;
    public GameObject[] sc08_bag_open;
    public GameObject[] sc08_drawer_open;

    public void InitUpscreen()
    {
        Close();
        blocker.SetActive(false);
    }

    /// <summary>
    /// Opens the view over the open one. A name with no view still becomes now_up.
    /// </summary>
    public void Show(string up_name)
    {
        prev_up = now_up;
        Change(up_name);
    }

    /// <summary>
    /// Swaps the open view only; prev_up stays.
    /// </summary>
    public void Change(string up_name)
    {
        ViewActive(now_up, false);
        ViewActive(up_name, true);
        now_up = up_name;
    }

    public void Back()
    {
        Change(prev_up);
        prev_up = string.Empty;
    }

    public void Close()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(false);
        }
        now_up = string.Empty;
        prev_up = string.Empty;
    }

    void ViewActive(string up_name, bool active)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].name == up_name)
            {
                objects[i].SetActive(active);
            }
        }
    }
}
