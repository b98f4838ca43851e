/*
 * Spawns short-lived text popups at random screen positions under this object, styling the shared
 * prefab before each copy and keeping the copies so Clear can remove them early.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattlePopup : MonoBehaviour
{

    public GameObject prefab;

    List<GameObject> ActivePopups = new List<GameObject>();

    public void Add(string s, float fontMultiplier, Color c)
    {
        // The upper bound of Next is exclusive, so x falls in the middle 35–65% of the width; a
        // 1000-pixel width gives 350 to 649.
        float x = GameData.RNG.Next((int)(Screen.width * 0.35), (int)(Screen.width * 0.65));
        float y = GameData.RNG.Next((int)(Screen.height * 0.75), (int)(Screen.height * 0.85));

        Vector3 pos = new Vector3(x, y, transform.position.z);
        // The font size scales with the screen width, using integer division: a multiplier of 0.5
        // at width 800 gives 0.5 × 200 = 100.
        prefab.GetComponent<Text>().fontSize = (int)(fontMultiplier * (Screen.width / 4));
        prefab.GetComponent<Text>().color = c;
        prefab.GetComponent<Text>().text = s;
        prefab.GetComponent<Text>().rectTransform.sizeDelta = new Vector2(Screen.width, prefab.GetComponent<Text>().rectTransform.sizeDelta.y);

        GameObject popup = Instantiate(prefab, pos, Quaternion.identity);
        popup.transform.parent = transform;
        ActivePopups.Add(popup);
        // Each popup destroys itself after 1.5 seconds; Clear handles any earlier removal.
        Destroy(popup, 1.5f);
    }

    public void Clear()
    {
        foreach (var popup in ActivePopups)
        {
            Destroy(popup);
        }
    }
}
