using System;
using UnityEngine;

public static partial class SceneTable
{
    static void GoodEnding()
    {
    }

    static void BadEnding()
    {
    }

}
