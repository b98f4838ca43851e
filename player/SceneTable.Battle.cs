using System;
using UnityEngine;

public static partial class SceneTable
{
    static void CavernMain()
    {
    }

    static void CavernBattle()
    {
    }

}
