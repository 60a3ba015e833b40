/*
 * Opens every popup that MapScene and GameScene reach through PopupOpener components. It then
 * checks that each prefab in the Prefabs folder was opened and that nothing logged an exception or
 * error.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LayoutTests : GameTest
{
    // Opens every popup that an opener in the scene (or in a popup it opened) holds, until none is left.
    static void OpenEveryPopup(HashSet<string> opened)
    {
        for (bool more = true; more;)
        {
            more = false;
            foreach (GameObject go in Player.AllObjects(false))
            {
                PopupOpener opener = go.GetComponent<PopupOpener>();
                // HashSet.Add returns false for a prefab name already opened, so each popup opens
                // once and the loop ends after a pass that opens none.
                if (opener == null || !opened.Add(opener.popupPrefab.name)) continue;
                opener.OpenPopup();
                Player.Frame();
                more = true;
            }
        }
    }

    [Fact]
    public void EveryPopupOfMapAndGameSceneOpensWithoutAnException()
    {
        var opened = new HashSet<string>();
        Host.Start("MapScene");
        LevelLoader.instance.level = 16;
        OpenEveryPopup(opened);
        // The same set carries over, so popups already opened on the map are not opened again in
        // GameScene.
        Host.Start("GameScene");
        OpenEveryPopup(opened);

        foreach (string file in Directory.GetFiles(Path.Combine(Player.dataPath, "Prefabs")))
            Assert.Contains(Path.GetFileNameWithoutExtension(file), opened);
        Assert.DoesNotContain("Exception", Log);
        Assert.DoesNotContain("Error", Log);
    }
}
