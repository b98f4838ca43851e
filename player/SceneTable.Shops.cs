using System;
using UnityEngine;

public static partial class SceneTable
{
    static void ShopMain()
    {
    }

    static void ShopBrowse()
    {
    }

    static void ShopTransmute()
    {
    }

    static void TempleMain()
    {
    }

}
