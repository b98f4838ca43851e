using UnityEngine;

public static partial class SceneTable
{
    static void CityMap()
    {
        Make("syncText", typeof(UnityEngine.UI.Text));
        Make("AndroidGoogleIntegration", typeof(sync));
        Hud();
        Make("Main Camera", typeof(Camera));
        Make("DialogWindow", typeof(DialogBoxHud));
        WithSprite("Character", typeof(Animator));
        WithSprite("Npc", typeof(Animator));
        Make("map_part1", typeof(BoxCollider2D), typeof(ScreenScroller));
        foreach (string id in new[] { "Store", "Home", "Temple", "Cavern" })
            Make(id, typeof(BoxCollider2D), typeof(CityMapButtonInput)).GetComponent<CityMapButtonInput>().buttonId = id;
        // The nine areas and the level nodes 1-291 under them, their encounter levels rising from 1 to 50 and a boss on
        // each area's last node. An area's first node and the camera height that shows it (4 units above the node)
        // follow the thresholds of the area music, battle backgrounds and MaxY floor.
        string[] areas = { "Plains", "Forest", "Caverns", "Mines", "Keep", "Glacier", "Desert", "Volcano", "Lair" };
        int[] firstId = { 1, 26, 64, 79, 110, 138, 174, 214, 266, 292 };
        float[] cameraY = { -3f, -16f, -31.6f, -41.6f, -50.8f, -63f, -82.3f, -106f, -130.5f, -148.8f };
        for (int a = 0; a < areas.Length; a++)
        {
            Transform area = Make(areas[a]).transform;
            for (int id = firstId[a]; id < firstId[a + 1]; id++)
            {
                GameObject node = Make(id.ToString(), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(GameLevel));
                node.transform.parent = area;
                GameLevel level = node.GetComponent<GameLevel>();
                level.EncounterLevel = 1 + (id - 1) * 49 / 290;
                level.isBoss = id == firstId[a + 1] - 1;
                node.transform.position = new Vector3(0f, cameraY[a] - 4f - (id - firstId[a]) * (cameraY[a] - cameraY[a + 1]) / (firstId[a + 1] - firstId[a]), 0f);
            }
        }
        Textures(Make("SceneLoad", typeof(CityMapScreenSetup)).GetComponent<CityMapScreenSetup>());
    }

}
