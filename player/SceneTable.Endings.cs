using System;
using UnityEngine;

public static partial class SceneTable
{
    static void GoodEnding()
    {
        Ending(typeof(global::GoodEnding), typeof(GoodEndingInput));
        // Walks that end in a dialog or the next step are short; those a fade cuts off are long (notes §2.15).
        Walk("LairToJazak", 0, -131, 0.5f, -131, 1, -131);
        Walk("PushJazakA", 1, -131, 6, -131);
        Walk("PushJazakB", 0, -118, 0.2f, -118);
        Walk("MoveToLava", 0.2f, -118, 1.2f, -118);
        Walk("BackToJazak", 1.2f, -118, 0.2f, -118);
        Walk("PushJazakC", 0.2f, -118, 0.2f, -113);
        string[] pushes = { "PushJazakD", "PushJazakE", "PushJazakF", "PushJazakG", "PushJazakH", "PushJazakI" };
        for (int i = 0; i < pushes.Length; i++) Walk(pushes[i], 0, -100 + 15 * i, 0, -95 + 15 * i);
        Walk("PushJazakJ", 0, 0, 0, 0.2f);
        Walk("RunIntoDistance", 0, 0.2f, 0, 1.2f);
        // The relics fall from where they are to y -118.8.
        Make("Pendant", typeof(SpriteRenderer)).transform.position = new Vector3(1.2f, -118.5f, 0);
        Make("Sword", typeof(SpriteRenderer)).transform.position = new Vector3(1.4f, -118.5f, 0);
    }

    static void BadEnding()
    {
        Ending(typeof(global::BadEnding), typeof(BadEndingInput));
        Walk("LairToJazak", 0, -131, 1, -131);
        Walk("MoveAtVolcano", 1, -131, 1, -101);
        Walk("MoveToTown", 0, -10, 1, -10);
        Walk("RunIntoDistance", 1, -10, 1, -9);
    }

    /// <summary>What both endings share: the Setup script with its dialog texture, the dialog, the camera, the
    /// hero, a screen-wide collider whose taps go to the Setup's DialogAction, and the walks out of the lair.</summary>
    static void Ending(Type setup, Type input)
    {
        Make("DialogWindow", typeof(DialogBoxHud));
        Make("Main Camera", typeof(Camera));
        WithSprite("Character", typeof(Animator));
        Textures((MonoBehaviour)Make("SceneLoad", setup).GetComponent<MonoBehaviour>());
        Make("Screen", typeof(BoxCollider2D), input);
        Walk("StartToCrown", 0, -150, 0, -149);
        Walk("CrownToDraphylia", 0, -149, 1, -149);
        Walk("DraphiliaToMorgoth", 1, -149, 1, -150);
        Walk("MorgothToLairExit", 1, -150, 1, -120);
    }

    /// <summary>A walk's waypoint group: one child with a SpriteRenderer per point (x, y), in order.</summary>
    static void Walk(string name, params float[] xy)
    {
        Transform group = Make(name).transform;
        for (int i = 0; i < xy.Length; i += 2)
        {
            GameObject point = Make(name + " " + i / 2, typeof(SpriteRenderer));
            point.transform.position = new Vector3(xy[i], xy[i + 1], 0);
            point.transform.parent = group;
        }
    }

}
