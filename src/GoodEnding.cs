/*
 * Plays a scripted ending as a chain of steps counted by EndingPhase: walks along waypoint paths
 * placed in the scene, blink and fade coroutines, and dialog held by DialogBoxHud but drawn here
 * in OnGUI. Each frame, Update hands control to AnimateSprites, which runs the walk named by
 * animationPlaying; AnimateCharacterAlongWaypoints moves the character one step, and Jazak with it
 * while pushingJazak is set, until the last waypoint, where it bumps EndingPhase and may open
 * dialog. DialogAction pages the open dialog on each call and, once it is done, starts the walk or
 * coroutine for the current phase. Fade coroutines on the BlackScreen sprite reset the walk state,
 * reposition camera, character and Jazak at the next path's first point and switch music. The last
 * phase loads CityMapScene after the closing narration.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every scene object used here is looked up by name, so each named object must exist and be active
/// when Start runs, or the GetComponent call on the null lookup result throws.
/// </summary>
public class GoodEnding : MonoBehaviour
{
    /// <summary>
    /// Selects the walk AnimateSprites runs each frame; a value with no case there, such as None,
    /// runs no walk and leaves everything where it is.
    /// </summary>
    public enum AnimationToPlay
    {
        None,
        StartToCrown,
        BlinkingAtCrown,
        CrownToDraphylia,
        DraphyliaToMorgoth,
        MorgothToLairExit,
        LairToJazak,
        PushJazakA,
        PushJazakB,
        MoveToLava,
        BackToJazak,
        PushJazakC,
        PushJazakD,
        PushJazakE,
        PushJazakF,
        PushJazakG,
        PushJazakH,
        PushJazakI,
        PushJazakJ,
        RunIntoDistance
    }

    /// <summary>
    /// Receives its entry lists from SetupDialog; OnGUI reads the static Current* fields of
    /// DialogBoxHud to know what text, portrait, name and side to draw.
    /// </summary>
    DialogBoxHud dialog;
    /// <summary>
    /// Only its y is changed: to fixed heights in Start and the pan coroutines, to a segment's
    /// first waypoint in Multipan, and toward the character in MoveCharacterTo when following is
    /// on.
    /// </summary>
    Camera mainCamera;

    /// <summary>
    /// Cleared to None whenever a walk finishes or a coroutine takes over, so AnimateSprites stops
    /// calling the finished walk's method; otherwise the next frame would restart that walk from
    /// its first waypoint.
    /// </summary>
    private AnimationToPlay animationPlaying;
    private DateTime TimeOfAnimationStart = DateTime.MinValue;

    /// <summary>
    /// Scene sprites found by name in LoadComponents; the pendant and sword are shown and dropped
    /// in DestroyPendant, and Jazak is moved by MoveCharacterTo and placed by the pan coroutines.
    /// </summary>
    SpriteRenderer MorgothRenderer;
    SpriteRenderer CrownRenderer;
    SpriteRenderer SwordRenderer;
    SpriteRenderer PendantRenderer;
    SpriteRenderer DraphyliaRenderer;
    SpriteRenderer JazakRenderer;
    /// <summary>
    /// Its current sprite name is what LateUpdate maps onto the class sprite set, and its Animator
    /// is enabled only while a walk is under way, so the sprite freezes on its last frame between
    /// walks.
    /// </summary>
    SpriteRenderer CharacterRenderer;
    Animator CharacterAnimator;

    /// <summary>
    /// Maximum distance in world units per second passed to Vector3.MoveTowards; each walk method
    /// sets its own value on every frame it runs, so the last value set by a coroutine holds only
    /// until the next walk frame.
    /// </summary>
    float AnimationSpeed = 1;
    /// <summary>
    /// -1 means no walk has started; only its sign is checked, so during a walk it stays at 0 while
    /// nextCharacterWaypoint does the counting.
    /// </summary>
    int currentCharacterWaypoint = -1;
    /// <summary>
    /// Index into the active waypoint list of the point being walked toward; starts at 1 because
    /// the walk begins by placing the character on point 0.
    /// </summary>
    int nextCharacterWaypoint = -1;
    /// <summary>
    /// One list per walk, filled once in LoadAnimationWaypoints from the positions of child sprites
    /// under a parent object of the same name.
    /// </summary>
    List<Vector3> StartToCrown_waypoints;
    List<Vector3> CrownToDraphylia_waypoints;
    List<Vector3> DraphiliaToMorgoth_waypoints;
    List<Vector3> MorgothToLairExit_waypoints;
    List<Vector3> LairToJazak_waypoints;
    List<Vector3> PushJazakA_waypoints;
    List<Vector3> PushJazakB_waypoints;
    List<Vector3> MoveToLava_waypoints;
    List<Vector3> BackToJazak_waypoints;
    List<Vector3> PushJazakC_waypoints;
    List<Vector3> PushJazakD_waypoints;
    List<Vector3> PushJazakE_waypoints;
    List<Vector3> PushJazakF_waypoints;
    List<Vector3> PushJazakG_waypoints;
    List<Vector3> PushJazakH_waypoints;
    List<Vector3> PushJazakI_waypoints;
    List<Vector3> PushJazakJ_waypoints;
    List<Vector3> RunIntoDistance_waypoints;

    /// <summary>
    /// Set by MoveCharacterTo each frame and read right after by HasReachedNextWaypoint. They hold
    /// only the direction of the latest step.
    /// </summary>
    bool isCharacterMovingLeft, isCharacterMovingRight, isCharacterMovingUp, isCharacterMovingDown;
    /// <summary>
    /// True between walks; AnimateCharacterAlongWaypoints only steps the character while it is
    /// false, and the pan coroutines set it to true to cut off a walk still in progress.
    /// </summary>
    bool isCharacterDoneMoving = true;

    /// <summary>
    /// Read by MoveCharacterTo to decide whether Jazak moves too; AnimateSprites sets it before the
    /// PushJazak walks and clears it for MoveToLava and RunIntoDistance, and other walks leave it
    /// as it was.
    /// </summary>
    bool pushingJazak;
    /// <summary>
    /// Raised by DialogAction, by the end of each completed walk and by FlashAndDestroyCrown and
    /// DestroyPendant; DialogAction's switch relies on these numbers matching its cases 0 to 21.
    /// </summary>
    int EndingPhase = 0;

    /// <summary>
    /// Waypoints are loaded first; all lookups use GameObject.Find, which skips inactive objects,
    /// so a renamed or inactive object makes the following GetComponent call throw.
    /// </summary>
    void LoadComponents()
    {
        LoadAnimationWaypoints();
        MorgothRenderer = GameObject.Find("Morgoth").GetComponent<SpriteRenderer>();
        CrownRenderer = GameObject.Find("Crown").GetComponent<SpriteRenderer>();
        PendantRenderer = GameObject.Find("Pendant").GetComponent<SpriteRenderer>();
        SwordRenderer = GameObject.Find("Sword").GetComponent<SpriteRenderer>();
        DraphyliaRenderer = GameObject.Find("Draphylia").GetComponent<SpriteRenderer>();
        CharacterRenderer = GameObject.Find("Character").GetComponent<SpriteRenderer>();
        CharacterAnimator = GameObject.Find("Character").GetComponent<Animator>();
        JazakRenderer = GameObject.Find("Jazak").GetComponent<SpriteRenderer>();

        // The dialog HUD and main camera are found by name like the sprites; everything in this
        // class that shows text goes through this one DialogBoxHud.
        dialog = GameObject.Find("DialogWindow").GetComponent<DialogBoxHud>();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

    }

    void Start()
    {

        // Progress is reset and saved before any animation runs, so the finished state is stored
        // even if the scene is left before the ending completes.
        GameData.LastCityCameraPosition = 0;
        GameData._SavedData.LastCompletedLevelId = 290;  // Set finished level to Morgoth
        GameData.WonLastFight = false;
        GameData.hasPost = false;
        GameData.isGameOver = false;
        GameData.CrownFight = false;
        SaveDataManager.Instance.Save();

        PrepareGuiStyles();
        // Must run before PopCharacterAtThrone starts, because that coroutine reads
        // StartToCrown_waypoints[0] immediately.
        LoadComponents();
        // Keeps OnGUI from drawing the empty box until PopCharacterAtThrone has filled the dialog
        // and opened the window.
        HideDialogWindow();

        MusicPlayer.Instance.PlayTrack("Sound/9_Lair", true);

        // Left off so the character shows a still frame until AnimateCharacterAlongWaypoints
        // enables it at the start of the first walk.
        CharacterAnimator.enabled = false;
        animationPlaying = AnimationToPlay.None;
        StartCoroutine(PopCharacterAtThrone());
        // -150.6 is the same lowest height MoveCharacterTo clamps the camera to, so following
        // starts from this position.
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, -150.6f, mainCamera.transform.position.z);
    }

    private void Update()
    {
        // All walking happens here, once per frame, so walk speed depends on Time.deltaTime rather
        // than on frame rate.
        AnimateSprites();
    }



    /// <summary>
    /// Runs after the Animator has set this frame's sprite, so the swap below overrides the
    /// animation clip's sprite with the same-named sprite from the class sprite set returned by
    /// GameData.getCharacterSprites.
    /// </summary>
    void LateUpdate()
    {
        Sprite[] sprites = GameData.getCharacterSprites();
        // GetComponentsInChildren also returns the renderer on the character object itself, so the
        // character's own sprite is swapped along with any child renderers.
        SpriteRenderer[] allRenderers = CharacterRenderer.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in allRenderers)
        {
            // The name always comes from the parent renderer, so every child gets the sprite
            // matching the parent's frame; when no sprite of that name exists, Array.Find returns
            // null and the renderer keeps what it had.
            string spriteName = CharacterRenderer.sprite.name;
            Sprite matchingSprite = System.Array.Find(sprites, item => item.name == spriteName);
            if (matchingSprite)
            {
                renderer.sprite = matchingSprite;
            }
        }
    }

    /// <summary>
    /// Advances one walk by one frame and must be called every frame until it finishes: the first
    /// call only places the character on point 0, later calls step toward the next point, and
    /// reaching the last point ends the walk, raises EndingPhase and optionally opens dialog. The
    /// list needs at least two points, since the first step reads index 1. The dialog lists are
    /// parallel and each needs as many entries as dialogWhenDone; a null dialogWhenDone opens
    /// nothing.
    /// </summary>
    private void AnimateCharacterAlongWaypoints(List<Vector3> waypointList, SpriteRenderer renderer, Animator animator, List<string> dialogWhenDone, bool cameraFollows, List<DialogBoxHud.Position> dialogPositions, List<Texture2D> dialogTextures, List<string> dialogNames, List<string> dialogVoices)
    {
        if (currentCharacterWaypoint < 0)
        {
            isCharacterDoneMoving = false;
            currentCharacterWaypoint = 0;
            nextCharacterWaypoint = 1;
            animator.enabled = true;
            renderer.enabled = true;
            // Placing on point 0 is this frame's only action; movement starts on the next call,
            // once isCharacterDoneMoving is false.
            renderer.transform.position = waypointList[0];

        }
        else if (isCharacterDoneMoving == false)
        {
            // The direction flags set inside MoveCharacterTo are what HasReachedNextWaypoint reads
            // right after, so these two calls must stay in this order.
            MoveCharacterTo(renderer, animator, waypointList[nextCharacterWaypoint], cameraFollows);
            if (HasReachedNextWaypoint(renderer, waypointList)) //if current pos same as end pos
            {
                // Snaps exactly onto the waypoint, since the reach test passes as soon as one
                // moving axis gets there and the other axis may still be short of it.
                renderer.transform.position = waypointList[nextCharacterWaypoint];
                // With three points, next goes from 1 to 2; when point 2 is reached, Count 3 is
                // not greater than 3, so the walk ends.
                if (waypointList.Count > nextCharacterWaypoint + 1)
                {
                    nextCharacterWaypoint++;
                }
                else
                {
                    // Freezing the Animator holds the last walking frame; resetting the index to
                    // -1 makes the next walk start by placing the character on its own first
                    // point.
                    animator.enabled = false;
                    isCharacterDoneMoving = true;
                    currentCharacterWaypoint = -1;

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                    // Finishing BackToJazak raises the phase twice, from 16 to 18, and hands
                    // control to Multipan instead of waiting for a dialog click.
                    if (animationPlaying == AnimationToPlay.BackToJazak)
                    {
                        animationPlaying = AnimationToPlay.None;
                        EndingPhase++; // Skip to multipan phase
                        Debug.Log("EndingPhase is now: " + EndingPhase);
                        StartCoroutine(Multipan());

                    }
                    else
                        animationPlaying = AnimationToPlay.None;


                    // Only walks that pass a dialog list reopen the window; walks passed null stay
                    // silent, and their phase change waits for a coroutine or the next walk.
                    if (dialogWhenDone != null)
                    {
                        DisplayDialogWindow();
                        SetupDialog(dialogWhenDone, string.Empty, dialogTextures, dialogPositions, dialogNames, dialogVoices);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the renderer one frame toward a target, records the direction of that step in the four
    /// flags, picks the walking clip, and optionally moves Jazak and the camera along with it.
    /// </summary>
    void MoveCharacterTo(SpriteRenderer renderer, Animator animator, Vector3 to, bool cameraFollow)
    {
        // Jazak's target is the character's target pushed 0.5 units further in the walking
        // direction, so Jazak keeps moving ahead of the character.
        Vector3 jazakTarget = new Vector3();
        isCharacterMovingLeft = false;
        isCharacterMovingRight = false;
        isCharacterMovingUp = false;
        isCharacterMovingDown = false;

        // Flags are recomputed from scratch on every call, so they describe only this frame's
        // step, as HasReachedNextWaypoint expects.
        if (to.x > renderer.transform.position.x)
        {
            jazakTarget = new Vector3(to.x + 0.5f, to.y, to.z);
            isCharacterMovingRight = true;
            animator.Play("PlayerMoveRight");
        }
        else if (to.x < renderer.transform.position.x)
        {
            jazakTarget = new Vector3(to.x - 0.5f, to.y, to.z);
            isCharacterMovingLeft = true;
            animator.Play("PlayerMoveLeft");
        }
        // The vertical test runs after the horizontal one, so on a diagonal the vertical clip and
        // vertical Jazak offset win. Example: from (1,2) to (3,5), right then up are both set, the
        // clip is PlayerMoveUp and Jazak's target is (3,5.5).
        if (to.y < renderer.transform.position.y)
        {
            jazakTarget = new Vector3(to.x, to.y - 0.5f, to.z);
            isCharacterMovingDown = true;
            animator.Play("PlayerMoveDown");
        }
        else if (to.y > renderer.transform.position.y)
        {
            jazakTarget = new Vector3(to.x, to.y + 0.5f, to.z);
            isCharacterMovingUp = true;
            animator.Play("PlayerMoveUp");
        }
        // MoveTowards never passes the target; at speed 0.2 and 60 frames per second each step is
        // about 0.0033 units.
        renderer.transform.position = Vector3.MoveTowards(renderer.transform.position, to, Time.deltaTime * AnimationSpeed);

        if (pushingJazak)
        {
            // Jazak uses the same maximum step as the character, so the gap between them stays
            // about the same while both move.
            JazakRenderer.transform.position = Vector3.MoveTowards(JazakRenderer.transform.position, jazakTarget, Time.deltaTime * AnimationSpeed);

        }

        // Camera follows only when asked and while the character is at y 0 or below; Math.Max
        // keeps it from going under -150.6, so a character at y -152 leaves the camera at -150.6.
        if (renderer.transform.position.y <= 0 && cameraFollow)
        {
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, Math.Max(renderer.transform.position.y, -150.6f), mainCamera.transform.position.z);
        }


    }

    /// <summary>
    /// Reports the next waypoint reached once any axis the character was moving along has met or
    /// passed that waypoint's coordinate. It needs the current position to differ from the waypoint
    /// on at least one axis, because with no direction flag set it returns false.
    /// </summary>
    bool HasReachedNextWaypoint(SpriteRenderer renderer, List<Vector3> currentAnimationWaypoints)
    {
        if (isCharacterMovingLeft)
        {
            if (renderer.transform.position.x <= currentAnimationWaypoints[nextCharacterWaypoint].x)
            {
                return true;
            }
        }
        if (isCharacterMovingRight)
        {
            if (renderer.transform.position.x >= currentAnimationWaypoints[nextCharacterWaypoint].x)
                return true;
        }
        if (isCharacterMovingUp)
        {
            if (renderer.transform.position.y >= currentAnimationWaypoints[nextCharacterWaypoint].y)
            {
                return true;
            }
        }
        if (isCharacterMovingDown)
        {
            if (renderer.transform.position.y <= currentAnimationWaypoints[nextCharacterWaypoint].y)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Copies five parallel lists into the dialog, one entry per line of text, then calls
    /// Initialize on the dialog. Each list needs at least text.Count entries, and extra entries are
    /// ignored.
    /// </summary>
    public void SetupDialog(List<string> text, string ScreenToLoadAfterMessage, List<Texture2D> textures, List<DialogBoxHud.Position> DialogPositions, List<string> DialogNames, List<string> DialogVoices)
    {
        // Fresh lists are assigned each time, so a new dialog replaces the previous one rather
        // than adding to it.
        dialog.entryPosition = new List<DialogBoxHud.Position>();
        dialog.entryTextures = new List<Texture2D>();
        dialog.entrytext = new List<string>();
        dialog.entryNames = new List<string>();
        dialog.entryVoices = new List<string>();
        for (int i = 0; i < text.Count; ++i)
        {
            dialog.entryPosition.Add(DialogPositions[i]);
            dialog.entryTextures.Add(textures[i]);
            dialog.entryNames.Add(DialogNames[i]);
            dialog.entrytext.Add(text[i]);
            dialog.entryVoices.Add(DialogVoices[i]);
        }
        // Every caller in this class passes string.Empty here.
        dialog.ScreenToLoadWhenDone = ScreenToLoadAfterMessage;
        dialog.Initialize();

    }

    /// <summary>
    /// Gate for OnGUI: when false, nothing is drawn, though the dialog itself still holds its
    /// entries.
    /// </summary>
    bool displayDialog = false;

    public void DisplayDialogWindow()
    {
        displayDialog = true;
    }

    public void HideDialogWindow()
    {
        displayDialog = false;
    }

    /// <summary>
    /// Background drawn across the bottom fifth of the screen whenever the dialog window is shown.
    /// </summary>
    public Texture dialogTexture = null;
    GUIStyle dialogTextStyle = null;
    GUIStyle nameTagTextStyle = null;
    GUIStyle nameTagTextStyleSmall = null;


    /// <summary>
    /// Builds each style only the first time it is needed, so font sizes follow the screen width at
    /// creation; later resizes keep the first sizes. Integer division makes a 1920-wide screen give
    /// sizes 106, 96 and 64.
    /// </summary>
    private void PrepareGuiStyles()
    {
        if (dialogTextStyle == null)
        {
            dialogTextStyle = new GUIStyle();
            dialogTextStyle.fontSize = Screen.width / 18;
            dialogTextStyle.normal.textColor = Color.white;
            dialogTextStyle.wordWrap = true;
            dialogTextStyle.font = (Font)Resources.Load("BetterPixels");
        }
        if (nameTagTextStyle == null)
        {
            nameTagTextStyle = new GUIStyle();
            nameTagTextStyle.fontSize = Screen.width / 20;
            nameTagTextStyle.normal.textColor = Color.white;
            nameTagTextStyle.wordWrap = false;
            nameTagTextStyle.font = (Font)Resources.Load("BetterPixels");
            nameTagTextStyle.alignment = TextAnchor.UpperCenter;
        }
        if (nameTagTextStyleSmall == null)
        {
            nameTagTextStyleSmall = new GUIStyle();
            nameTagTextStyleSmall.fontSize = Screen.width / 30;
            nameTagTextStyleSmall.normal.textColor = Color.white;
            nameTagTextStyleSmall.wordWrap = false;
            nameTagTextStyleSmall.font = (Font)Resources.Load("BetterPixels");
            nameTagTextStyleSmall.alignment = TextAnchor.UpperCenter;
        }
    }

    /// <summary>
    /// Immediate-mode drawing of the dialog box, run by Unity for GUI events; it reads only the
    /// static Current* state of DialogBoxHud and the displayDialog flag.
    /// </summary>
    private void OnGUI()
    {
        PrepareGuiStyles();

        if (displayDialog == true)
        {
            // Bottom 20 percent of the screen; on 1920x1080 this is 1920 by 216 pixels starting at
            // y 864.
            Rect dialogRect = new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.2f);
            GUI.DrawTexture(dialogRect, dialogTexture);


            // The portrait is a square sized from screen height, so it stays square on any aspect
            // ratio.
            if (DialogBoxHud.CurrentTextureToDisplay != null)
            {
                if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Left)
                {
                    // Left portrait at 1080 high: 108-pixel square at x 32.4, y 907.2; the right
                    // one sits 0.133 of the height in from the right edge, x 1776.36 on a 1920
                    // width.
                    Rect charRect = new Rect(Screen.height * 0.03f, Screen.height * 0.84f, Screen.height * 0.10f, Screen.height * 0.10f);
                    GUI.DrawTexture(charRect, DialogBoxHud.CurrentTextureToDisplay);
                }
                else
                {
                    Rect charRect = new Rect(Screen.width - Screen.height * 0.133f, Screen.height * 0.84f, Screen.height * 0.10f, Screen.height * 0.10f);
                    GUI.DrawTexture(charRect, DialogBoxHud.CurrentTextureToDisplay);
                }
            }





            // Left speaker: portrait and name tag on the left, text shifted right to start at a
            // quarter of the width, ellipsis at the lower right.
            if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Left)
            {
                // dialog box
                Rect textRect = new Rect(Screen.width * 0.25f, Screen.height * 0.83f, Screen.width * 0.7f, Screen.height * 0.15f);

                // nametag part
                Rect nameTagRect = new Rect(Screen.width * 0.05f, Screen.height * 0.95f, Screen.width * 0.19f, Screen.height * 0.03f);

                // elipsis part
                Rect elipsisTextRect = new Rect(Screen.width * 0.90f, Screen.height * 0.95f, Screen.width * 0.1f, Screen.height * 0.1f);
                GUI.Label(textRect, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);


                // Names with a line break, such as "Draphylia's\nGhost", use the small style and
                // sit slightly higher so both lines fit; single-line names over 10 characters also
                // use the small style, and shorter names use the large one.
                if (DialogBoxHud.CurrentNameTagToDisplay.Contains("\n"))
                {
                    nameTagRect = new Rect(Screen.width * 0.05f, Screen.height * 0.945f, Screen.width * 0.19f, Screen.height * 0.03f);
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
                }
                else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10)
                {
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
                }
                else
                {
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
                }
                GUI.Label(elipsisTextRect, DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);


            }
            else if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Right)
            {
                // dialog box
                Rect textRect = new Rect(Screen.width * 0.07f, Screen.height * 0.83f, Screen.width * 0.7f, Screen.height * 0.15f);

                // nametag part
                Rect nameTagRect = new Rect(Screen.width * 0.75f, Screen.height * 0.95f, Screen.width * 0.21f, Screen.height * 0.03f);

                // elipsis part
                Rect elipsisTextRect = new Rect(Screen.width * 0.07f, Screen.height * 0.95f, Screen.width * 0.1f, Screen.height * 0.1f);

                // Mirror of the left layout: text starts at 7 percent of the width, the name tag
                // sits at 75 percent, and the ellipsis moves to the lower left.
                GUI.Label(textRect, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);

                if (DialogBoxHud.CurrentNameTagToDisplay.Contains("\n"))
                {
                    nameTagRect = new Rect(Screen.width * 0.75f, Screen.height * 0.945f, Screen.width * 0.21f, Screen.height * 0.03f);
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
                }
                else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10)
                {
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
                }
                else
                {
                    GUI.Label(nameTagRect, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
                }
                GUI.Label(elipsisTextRect, DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);
            }
        }
    }

    /// <summary>
    /// Builds every waypoint list from the world positions of the sprites under a parent object of
    /// the same name, in the order GetComponentsInChildren returns them, which is hierarchy order
    /// starting with the parent itself.
    /// </summary>
    void LoadAnimationWaypoints()
    {
        StartToCrown_waypoints = new List<Vector3>();
        CrownToDraphylia_waypoints = new List<Vector3>();
        DraphiliaToMorgoth_waypoints = new List<Vector3>();
        MorgothToLairExit_waypoints = new List<Vector3>();
        LairToJazak_waypoints = new List<Vector3>();
        PushJazakA_waypoints = new List<Vector3>();
        PushJazakB_waypoints = new List<Vector3>();
        MoveToLava_waypoints = new List<Vector3>();
        BackToJazak_waypoints = new List<Vector3>();
        PushJazakC_waypoints = new List<Vector3>();
        PushJazakD_waypoints = new List<Vector3>();
        PushJazakE_waypoints = new List<Vector3>();
        PushJazakF_waypoints = new List<Vector3>();
        PushJazakG_waypoints = new List<Vector3>();
        PushJazakH_waypoints = new List<Vector3>();
        PushJazakI_waypoints = new List<Vector3>();
        PushJazakJ_waypoints = new List<Vector3>();
        RunIntoDistance_waypoints = new List<Vector3>();


        // GetComponentsInChildren without arguments skips inactive children, so a deactivated
        // marker drops out of its path; a SpriteRenderer on the parent itself would become the
        // path's first point.
        SpriteRenderer[] WaypointsStartToCrown = GameObject.Find("StartToCrown").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsCrownToDraphylia = GameObject.Find("CrownToDraphylia").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsDraphiliaToMorgoth = GameObject.Find("DraphiliaToMorgoth").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsMorgothToLairExit = GameObject.Find("MorgothToLairExit").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsLairToJazak = GameObject.Find("LairToJazak").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakA = GameObject.Find("PushJazakA").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakB = GameObject.Find("PushJazakB").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsMoveToLava = GameObject.Find("MoveToLava").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsBackToJazak = GameObject.Find("BackToJazak").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakC = GameObject.Find("PushJazakC").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakD = GameObject.Find("PushJazakD").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakE = GameObject.Find("PushJazakE").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakF = GameObject.Find("PushJazakF").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakG = GameObject.Find("PushJazakG").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakH = GameObject.Find("PushJazakH").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakI = GameObject.Find("PushJazakI").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsPushJazakJ = GameObject.Find("PushJazakJ").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] WaypointsRunIntoDistance = GameObject.Find("RunIntoDistance").GetComponentsInChildren<SpriteRenderer>();

        // z is forced to 0 for every point, so walks always run at depth 0 whatever the marker
        // depth was.
        foreach (SpriteRenderer SR in WaypointsStartToCrown)
        {
            StartToCrown_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsCrownToDraphylia)
        {
            CrownToDraphylia_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsDraphiliaToMorgoth)
        {
            DraphiliaToMorgoth_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsMorgothToLairExit)
        {
            MorgothToLairExit_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsLairToJazak)
        {
            LairToJazak_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakA)
        {
            PushJazakA_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakB)
        {
            PushJazakB_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsMoveToLava)
        {
            MoveToLava_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsBackToJazak)
        {
            BackToJazak_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakC)
        {
            PushJazakC_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakD)
        {
            PushJazakD_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakE)
        {
            PushJazakE_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakF)
        {
            PushJazakF_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakG)
        {
            PushJazakG_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakH)
        {
            PushJazakH_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }
        foreach (SpriteRenderer SR in WaypointsPushJazakI)
        {
            PushJazakI_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsPushJazakJ)
        {
            PushJazakJ_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

        foreach (SpriteRenderer SR in WaypointsRunIntoDistance)
        {
            RunIntoDistance_waypoints.Add(new Vector3(SR.transform.position.x, SR.transform.position.y, 0));
        }

    }

    /// <summary>
    /// Called once per frame from Update; each case runs one frame of its walk, and the PushJazak
    /// cases set pushingJazak first so MoveCharacterTo moves Jazak on that same frame.
    /// </summary>
    void AnimateSprites()
    {
        switch (animationPlaying)
        {
            case AnimationToPlay.StartToCrown:
                MoveFromStartToCrown();
                break;
            case AnimationToPlay.CrownToDraphylia:
                MoveToDraphylia();
                break;
            case AnimationToPlay.DraphyliaToMorgoth:
                MoveToMorgoth();
                break;
            case AnimationToPlay.MorgothToLairExit:
                MoveToLairExit();
                break;
            case AnimationToPlay.LairToJazak:
                MoveToJazak();
                break;
            case AnimationToPlay.PushJazakA:
                pushingJazak = true;
                PushJazakA();
                break;
            case AnimationToPlay.PushJazakB:
                pushingJazak = true;
                PushJazakB();
                break;
            // Cleared here because this walk moves away from Jazak; BackToJazak below has no
            // assignment and keeps this false value.
            case AnimationToPlay.MoveToLava:
                pushingJazak = false;
                ThrowPendant();
                break;
            case AnimationToPlay.BackToJazak:
                BackToJazak();
                break;
            case AnimationToPlay.PushJazakC:
                pushingJazak = true;
                PushJazakC();
                break;
            case AnimationToPlay.PushJazakD:
                pushingJazak = true;
                PushJazakD();
                break;
            case AnimationToPlay.PushJazakE:
                pushingJazak = true;
                PushJazakE();
                break;
            case AnimationToPlay.PushJazakF:
                pushingJazak = true;
                PushJazakF();
                break;
            case AnimationToPlay.PushJazakG:
                pushingJazak = true;
                PushJazakG();
                break;
            case AnimationToPlay.PushJazakH:
                pushingJazak = true;
                PushJazakH();
                break;
            case AnimationToPlay.PushJazakI:
                pushingJazak = true;
                PushJazakI();
                break;
            case AnimationToPlay.PushJazakJ:
                pushingJazak = true;
                PushJazakJ();
                break;
            // Cleared so the final run leaves Jazak behind.
            case AnimationToPlay.RunIntoDistance:
                pushingJazak = false;
                RunIntoDistance();
                break;
        }
    }

    /// <summary>
    /// Called once per click or input; the phases that show dialog page through it with
    /// dialog.Action until IsDone, then start the next walk or coroutine and raise EndingPhase.
    /// Phases with an empty case ignore the call while motion runs, and the walk or coroutine
    /// raises the phase itself.
    /// </summary>
    public void DialogAction()
    {
        Debug.Log("Click during ending phase #" + EndingPhase);

        switch (EndingPhase)
        {
            case 0: // Start of ending animation
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // Raising to 1 here and finishing the walk raises it to 2, the phase whose
                    // case expects the crown dialog opened at the end of that walk.
                    animationPlaying = AnimationToPlay.StartToCrown;
                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 1: // Character walking towards throne
                break;
            case 2: // Playing with crown
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                    // FlashAndDestroyCrown raises the phase to 4 and opens the next dialog when it
                    // finishes.
                    StartCoroutine(FlashAndDestroyCrown());
                }
                break;
            case 3: // Crown crumbling to dust
                break;
            case 4:
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // The walk to Draphylia ends at phase 6 with her dialog open.
                    animationPlaying = AnimationToPlay.CrownToDraphylia;

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 5: // Blinking at Draphylia's soul
                break;
            case 6: // Thanking character
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // The walk to Morgoth is started by BlinkDraphylia after its last blink, not
                    // here.
                    StartCoroutine(BlinkDraphylia());

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 7: // Blinking at Morgoth's soul
                break;
            case 8: // Thanking character
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // The walk out, Morgoth's blinking and the fade run at the same time;
                    // PanToVolcano resets the walk after its fade and starts LairToJazak, whose
                    // end opens the dialog handled by case 10.
                    animationPlaying = AnimationToPlay.MorgothToLairExit;
                    StartCoroutine(BlinkMorgoth());
                    StartCoroutine(PanToVolcano());

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 9: // Move character to lair exit
                break;
            case 10: // Panning to lair exit
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // PushJazakA plays only during the wait and fade in PanToLavaPool, which then
                    // places the pair for PushJazakB; PushJazakB's end opens the dialog handled by
                    // case 12.
                    animationPlaying = AnimationToPlay.PushJazakA;
                    StartCoroutine(PanToLavaPool());

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 11: // Move character to Jazak
                break;
            case 12: // Start pushing Jazak
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    // The pendant walk ends at phase 14 with its dialog open.
                    animationPlaying = AnimationToPlay.MoveToLava;

                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                }
                break;
            case 13: // Pushing jazak to lava
                break;
            case 14: // Pendant dissolve away
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                    // DestroyPendant raises the phase to 16 and starts BackToJazak, whose end
                    // jumps to 18 and starts Multipan; PushJazakJ's end then opens the dialog
                    // handled by case 19.
                    StartCoroutine(DestroyPendant());
                }
                break;
            case 15: // Backtracking to Jazak
                break;
            case 16: // Panning
                break;
            case 17: // Pushing Jazak
                break;
            case 18: // Pushing jazak screen 2
                break;
            case 19: // pushing jazak screens 3-8
                if (!dialog.IsDone())
                    dialog.Action();
                else
                {
                    EndingPhase++; // Advance ending to next phase
                    Debug.Log("EndingPhase is now: " + EndingPhase);
                    // The run ends at phase 21 with the closing narration open.
                    animationPlaying = AnimationToPlay.RunIntoDistance;
                }
                break;
            case 20: // Rest
                break;
            case 21: // Credits
                if (!dialog.IsDone())
                {
                    dialog.Action();
                }
                else
                {
                    // Loading the scene ends this component; the save was already written in
                    // Start.
                    SceneManager.LoadScene("CityMapScene");
                }
                break;
        }

    }

    /// <summary>
    /// Places the character on the first throne-walk point and opens the first three lines of
    /// dialog, which DialogAction pages through in phase 0.
    /// </summary>
    IEnumerator PopCharacterAtThrone()
    {
        CharacterRenderer.transform.position = StartToCrown_waypoints[0];
        CharacterRenderer.enabled = true;
        // Resumes after at least one frame, so the dialog is filled after Start has returned.
        yield return new WaitForSeconds(.01f);
        DisplayDialogWindow();
        {
            List<string> text = new List<string> { "No! I won't do it! I won't wear the crown!",
                                       "How can you resist the curse!? Impossible...",
                                        "You underestimated how strong I've become... And now, it's time to destroy you once and for all!"};
            // The texture, position, name and voice lists each have three entries, one per line of
            // text.
            List<Texture2D> textures = new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getCrownTexture(),
                                                      GameData.getCharacterTexture};
            List<DialogBoxHud.Position> positions = new List<DialogBoxHud.Position> { DialogBoxHud.Position.Left,
                                                                          DialogBoxHud.Position.Right,
                                                                          DialogBoxHud.Position.Left};
            List<string> names = new List<string> { GameData.CharacterName, "Cursed Crown", GameData.CharacterName};
            List<string> voices = new List<string> { "CHARACTER", "MORGOTH", "CHARACTER"};
            SetupDialog(text, string.Empty, textures, positions, names, voices);
        }
    }


    /// <summary>
    /// Runs every frame while StartToCrown plays; the dialog lists are rebuilt on each call but
    /// only used on the frame the walk ends.
    /// </summary>
    private void MoveFromStartToCrown()
    {
        this.AnimationSpeed = 2;
        AnimateCharacterAlongWaypoints(StartToCrown_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "Take that!", "NOOOOOOOOOOOOOOOOOOOO" }, false, 
            new List<DialogBoxHud.Position> { DialogBoxHud.Position.Left,
                                       DialogBoxHud.Position.Right},
              new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getCrownTexture()}
                 
            ,
            new List<string> { GameData.CharacterName, "Cursed Crown" },
            
            new List<string> { "CHARACTER", "MORGOTH" });
    }

    /// <summary>
    /// Flashes the WhiteScreen sprite twice at 0.1-second steps, hides the crown, waits half a
    /// second, then raises the phase to 4 and loads a one-line dialog into the window, which is
    /// still open.
    /// </summary>
    IEnumerator FlashAndDestroyCrown()
    {
        SfxPlayer.Instance.PlayTrack("Sound/Sfx/Critical_3");
        GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(.1f);
        GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(.1f);
        GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(.1f);
        GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(.1f);
        // Looked up by name again rather than through CrownRenderer; both refer to the object
        // named Crown.
        GameObject.Find("Crown").GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        animationPlaying = AnimationToPlay.None;
        
        EndingPhase++; // Advance ending to next phase
        Debug.Log("EndingPhase is now: " + EndingPhase);

        {
            List<string> text = new List<string> { "Now, the land will rest in peace!"};
            List<Texture2D> textures = new List<Texture2D> { GameData.getCharacterTexture,
                                                      };
            List<DialogBoxHud.Position> positions = new List<DialogBoxHud.Position> { DialogBoxHud.Position.Left
                                                                         };
            List<string> names = new List<string> { GameData.CharacterName};
            List<string> voices = new List<string> { "CHARACTER" };
            SetupDialog(text, string.Empty, textures, positions, names, voices);
        } 
    }

    /// <summary>
    /// Second name contains a line break, so OnGUI draws it with the small name style in the raised
    /// rectangle.
    /// </summary>
    private void MoveToDraphylia()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(CrownToDraphylia_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "May you rest in peace.  Because of your sacrifice, Damerel is now safe!", "I'm so proud of you and what you have become!"}, false, new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Left,
                DialogBoxHud.Position.Right},
            new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getDraphyliaGhostTexture()},
            new List<string> { GameData.CharacterName, "Draphylia's\nGhost"},

            new List<string> { "CHARACTER", "DRAPHYLIA"});

    }

    /// <summary>
    /// Blinks Draphylia with gaps shrinking from 0.2 to 0.1 seconds, about 1.48 seconds in all,
    /// ending hidden, then starts the walk to Morgoth; phase 7 ignores clicks meanwhile.
    /// </summary>
    IEnumerator BlinkDraphylia()
    {
        SpriteRenderer draphylia = GameObject.Find("Draphylia").GetComponent<SpriteRenderer>();
        SfxPlayer.Instance.PlayTrack("Sound/Sfx/Run");
        draphylia.enabled = false;
        yield return new WaitForSeconds(0.2f);
        draphylia.enabled = true;
        yield return new WaitForSeconds(0.2f);
        draphylia.enabled = false;
        yield return new WaitForSeconds(0.18f);
        draphylia.enabled = true;
        yield return new WaitForSeconds(0.18f);
        draphylia.enabled = false;
        yield return new WaitForSeconds(0.14f);
        draphylia.enabled = true;
        yield return new WaitForSeconds(0.14f);
        draphylia.enabled = false;
        yield return new WaitForSeconds(0.12f);
        draphylia.enabled = true;
        yield return new WaitForSeconds(0.12f);
        draphylia.enabled = false;
        yield return new WaitForSeconds(0.1f);
        draphylia.enabled = true;
        yield return new WaitForSeconds(0.1f);
        draphylia.enabled = false;

        TimeOfAnimationStart = System.DateTime.Now;
        animationPlaying = AnimationToPlay.DraphyliaToMorgoth;
    }

    /// <summary>
    /// Same pattern with gaps from 0.3 to 0.1 seconds, 2 seconds in all, ending hidden; it runs
    /// alongside the walk out and PanToVolcano and changes no shared state.
    /// </summary>
    IEnumerator BlinkMorgoth()
    {
        SpriteRenderer morgoth = GameObject.Find("Morgoth").GetComponent<SpriteRenderer>();
        SfxPlayer.Instance.PlayTrack("Sound/Sfx/Monster_Dead");
        morgoth.enabled = false;
        yield return new WaitForSeconds(0.3f);
        morgoth.enabled = true;
        yield return new WaitForSeconds(0.3f);
        morgoth.enabled = false;
        yield return new WaitForSeconds(0.25f);
        morgoth.enabled = true;
        yield return new WaitForSeconds(0.25f);
        morgoth.enabled = false;
        yield return new WaitForSeconds(0.2f);
        morgoth.enabled = true;
        yield return new WaitForSeconds(0.2f);
        morgoth.enabled = false;
        yield return new WaitForSeconds(0.15f);
        morgoth.enabled = true;
        yield return new WaitForSeconds(0.15f);
        morgoth.enabled = false;
        yield return new WaitForSeconds(0.1f);
        morgoth.enabled = true;
        yield return new WaitForSeconds(0.1f);
        morgoth.enabled = false;
    }

    /// <summary>
    /// Three lines of dialog open when this walk ends, at phase 8.
    /// </summary>
    void MoveToMorgoth()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(DraphiliaToMorgoth_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "The curse is now destroyed and you can now find peace.", "Thank you! The land will now be safe with you watching over it.",
                                        "Jazak... Don't worry... I'm coming for you"}, false,
           new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Left,
                DialogBoxHud.Position.Right, DialogBoxHud.Position.Left},
            new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getMorgothGhostTexture(), GameData.getCharacterTexture},
            new List<string> { GameData.CharacterName, "Morgoth's\nGhost", GameData.CharacterName},
            new List<string> { "CHARACTER", "MORGOTH", "CHARACTER" });

    }

    /// <summary>
    /// The only walk with the camera following; the camera climbing past -148.8 is what lets
    /// PanToVolcano close the previous dialog.
    /// </summary>
    private void MoveToLairExit()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(MorgothToLairExit_waypoints, CharacterRenderer, CharacterAnimator, null, true, null, null, null, null);

    }

    /// <summary>
    /// After 2 seconds of walking, fades the black screen in at 0.01 alpha per step, about 100
    /// steps of at least one frame each, switches music, cuts off the walk, moves the scene to the
    /// Jazak area and fades back out.
    /// </summary>
    IEnumerator PanToVolcano()
    {
        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;

        // Loops until alpha reaches 1 rather than counting steps, so rounding in the repeated
        // additions can add one more step.
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.01f);
            // The Morgoth dialog stays open during the climb and is closed once the camera has
            // moved above -148.8.
            if (displayDialog == true)
            {
                if (mainCamera.transform.position.y > -148.8f)
                    HideDialogWindow();
            }

        }
        MusicPlayer.Instance.PlayTrack("Sound/8_Volcano", true);
        CharacterAnimator.enabled = false;
        // Cuts off a walk still in progress; since only a completed walk raises EndingPhase, a
        // walk stopped here leaves the phase unchanged.
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;



        animationPlaying = AnimationToPlay.None;
        yield return new WaitForSeconds(1f);
        AnimationSpeed = .05f;
        // The camera jumps to a fixed height here, while the screen is fully black.
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, -130.6f, mainCamera.transform.position.z);
        CharacterRenderer.transform.position = new Vector3(LairToJazak_waypoints[0].x, LairToJazak_waypoints[0].y, CharacterRenderer.transform.position.z);

        // Jazak is placed 0.5 units right of the third LairToJazak point, so that path needs at
        // least three points.
        JazakRenderer.transform.position = new Vector3(LairToJazak_waypoints[2].x + 0.5f, LairToJazak_waypoints[2].y, CharacterRenderer.transform.position.z);
        animationPlaying = AnimationToPlay.LairToJazak;

        // LairToJazak is already running while the screen clears, so the walk is visible as the
        // fade ends.
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }
    }

    /// <summary>
    /// Jazak is not pushed on this walk, since pushingJazak is still false, so it waits where
    /// PanToVolcano placed it.
    /// </summary>
    void MoveToJazak()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(LairToJazak_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "Jazak...  I will find to way to cure you if it's the last thing I do!", "But for now, Let's get you home..." }, false, new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Left,
                DialogBoxHud.Position.Left},
              new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getCharacterTexture},

            new List<string> { GameData.CharacterName, GameData.CharacterName},

            new List<string> { "CHARACTER", "CHARACTER" });

    }

    /// <summary>
    /// Same shape as PanToVolcano but with a faster fade-in of 0.02 per step, about 50 steps, and
    /// no music change; PushJazakA walks during the 2-second wait and the fade.
    /// </summary>
    IEnumerator PanToLavaPool()
    {
        HideDialogWindow();

        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;

        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }

        // Cuts off PushJazakA if it has not finished, leaving the phase unchanged.
        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        yield return new WaitForSeconds(1f);

        AnimationSpeed = .05f;
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, -118.0f, mainCamera.transform.position.z);
        // Both are placed on the first PushJazakB point, with Jazak 0.5 units to the right,
        // matching the offset MoveCharacterTo keeps when walking right.
        CharacterRenderer.transform.position = new Vector3(PushJazakB_waypoints[0].x, PushJazakB_waypoints[0].y, CharacterRenderer.transform.position.z);
        JazakRenderer.transform.position = new Vector3(PushJazakB_waypoints[0].x + 0.5f, PushJazakB_waypoints[0].y, CharacterRenderer.transform.position.z);
        animationPlaying = AnimationToPlay.PushJazakB;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }
    }
    /// <summary>
    /// Runs only while PanToLavaPool waits and fades; without dialog, its end would only change the
    /// phase if it finished first.
    /// </summary>
    private void PushJazakA()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakA_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    /// <summary>
    /// The single line opened at its end is the one DialogAction pages through in phase 12.
    /// </summary>
    private void PushJazakB()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakB_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "Hold on buddy, I just need to do something real quick!" }, false, new List<DialogBoxHud.Position> {

                DialogBoxHud.Position.Left},
            new List<Texture2D> { GameData.getCharacterTexture},
            new List<string> { GameData.CharacterName },

            new List<string> { "CHARACTER" });

    }

    /// <summary>
    /// Walks while Multipan waits 2 seconds and fades in; Multipan then cuts it off and places the
    /// pair for PushJazakD.
    /// </summary>
    private void PushJazakC()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakC_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    private void PushJazakD()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakD_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    private void PushJazakE()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakE_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }

    private void PushJazakF()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakF_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    private void PushJazakG()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakG_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    private void PushJazakH()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakH_waypoints, CharacterRenderer, CharacterAnimator,
            null, false, null, null, null, null);


    }
    private void PushJazakI()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakI_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }
    /// <summary>
    /// Last push segment; its end raises the phase to 19 and opens the dialog that DialogAction
    /// pages through before the final run.
    /// </summary>
    private void PushJazakJ()
    {
        this.AnimationSpeed = 0.2f;
        AnimateCharacterAlongWaypoints(PushJazakJ_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "We're back!,  now you can stand watch over Damerel while I try to find a cure...", "I'll see you later Jazak!" }, false, new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Left,
                DialogBoxHud.Position.Left},
              new List<Texture2D> { GameData.getCharacterTexture,
                                                      GameData.getCharacterTexture },
            new List<string> { GameData.CharacterName, GameData.CharacterName },

            new List<string> { "CHARACTER", "CHARACTER" });

    }

    /// <summary>
    /// pushingJazak is already false when this runs, so Jazak stays put while the character walks
    /// away to the lava.
    /// </summary>
    private void ThrowPendant()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(MoveToLava_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "Morgoth's sword and the pendant hold too much power for humans to mess with...", "Time to destroy these relics once and for all!" }, false,
            new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Left,
                DialogBoxHud.Position.Left},
              new List<Texture2D> { GameData.getCharacterTexture,
                                   GameData.getCharacterTexture},
            new List<string> { GameData.CharacterName, GameData.CharacterName },

            new List<string> { "CHARACTER", "CHARACTER"});

    }

    /// <summary>
    /// Drops the pendant 0.02 units per step of at least 0.03 seconds until it is at or below y
    /// -118.8, blinks it out with shrinking gaps, waits 1.5 seconds, repeats for the sword at 0.03
    /// per step, then raises the phase to 16 and starts BackToJazak.
    /// </summary>
    IEnumerator DestroyPendant()
    {
        HideDialogWindow();


        PendantRenderer.enabled = true;
        // Translate moves in the object's local space; the loop stops on the first step at or past
        // -118.8.
        while (PendantRenderer.transform.position.y > -118.80f)
        {
            yield return new WaitForSeconds(.03f);
            PendantRenderer.transform.Translate(0f, -0.02f, 0f);
        }
        // Blinks with gaps of 0.08, 0.06 and 0.04 seconds and ends hidden.
        SfxPlayer.Instance.PlayTrack("Sound/Sfx/Critical_4");
        PendantRenderer.enabled = false;
        yield return new WaitForSeconds(.08f);
        PendantRenderer.enabled = true;
        yield return new WaitForSeconds(.08f);
        PendantRenderer.enabled = false;
        yield return new WaitForSeconds(.06f);
        PendantRenderer.enabled = true;
        yield return new WaitForSeconds(.06f);
        PendantRenderer.enabled = false;
        yield return new WaitForSeconds(.04f);
        PendantRenderer.enabled = true;
        yield return new WaitForSeconds(.04f);
        PendantRenderer.enabled = false;
        yield return new WaitForSeconds(1.5f);
        // Same drop and blink as the pendant, faster at 0.03 units per step.
        SwordRenderer.enabled = true;
        while (SwordRenderer.transform.position.y > -118.80f)
        {
            yield return new WaitForSeconds(.03f);
            SwordRenderer.transform.Translate(0f, -0.03f, 0f);
        }
        SfxPlayer.Instance.PlayTrack("Sound/Sfx/Critical_4");
        SwordRenderer.enabled = false;
        yield return new WaitForSeconds(.08f);
        SwordRenderer.enabled = true;
        yield return new WaitForSeconds(.08f);
        SwordRenderer.enabled = false;
        yield return new WaitForSeconds(.06f);
        SwordRenderer.enabled = true;
        yield return new WaitForSeconds(.06f);
        SwordRenderer.enabled = false;
        yield return new WaitForSeconds(.04f);
        SwordRenderer.enabled = true;
        yield return new WaitForSeconds(.04f);
        SwordRenderer.enabled = false;

        // Phases 15 to 18 take no input; BackToJazak's completion supplies the next two raises.
        EndingPhase++; // Advance ending to next phase
        Debug.Log("EndingPhase is now: " + EndingPhase);
        animationPlaying = AnimationToPlay.BackToJazak;

    }

    /// <summary>
    /// Silent walk whose completion is handled specially in AnimateCharacterAlongWaypoints, raising
    /// the phase twice and starting Multipan.
    /// </summary>
    private void BackToJazak()
    {
        this.AnimationSpeed = 1;
        AnimateCharacterAlongWaypoints(BackToJazak_waypoints, CharacterRenderer, CharacterAnimator, null, false, null, null, null, null);


    }

    /// <summary>
    /// Plays the remaining push segments C through J as one timed sequence, ending with the screen
    /// clear and PushJazakJ walking. Each segment repeats one pattern: walk for 2 seconds, fade in
    /// at 0.02 per step, switch music, wait 1 second in black, cut off the current walk, place
    /// character, Jazak and camera at the next path's first point, start that walk, and fade back
    /// out at 0.01 per step.
    /// </summary>
    IEnumerator Multipan()
    {
        HideDialogWindow();
        animationPlaying = AnimationToPlay.PushJazakC;
        // Clears any black left over; when the screen is already clear, alpha is at or below 0 and
        // the loop does not run.
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }


        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/7_Desert", true);

        yield return new WaitForSeconds(1f);

        // Cuts off PushJazakC; since only a completed walk raises EndingPhase, the phase stays at
        // 18 through these segments.
        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        // Jazak goes 0.5 units above the character, matching MoveCharacterTo's offset for an
        // upward walk.
        CharacterRenderer.transform.position = new Vector3(PushJazakD_waypoints[0].x, PushJazakD_waypoints[0].y, CharacterRenderer.transform.position.z);
        JazakRenderer.transform.position = new Vector3(PushJazakD_waypoints[0].x, PushJazakD_waypoints[0].y + 0.5f, CharacterRenderer.transform.position.z);
        // The camera is set straight to the segment's starting height, since these walks do not
        // have the camera follow.
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakD_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakD;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/6_Glacier", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakE_waypoints[0].x, PushJazakE_waypoints[0].y, CharacterRenderer.transform.position.z);
        // Jazak goes 0.5 units to the left here, matching a leftward walk; segment F returns to
        // the upward offset.
        JazakRenderer.transform.position = new Vector3(PushJazakE_waypoints[0].x - 0.5f, PushJazakE_waypoints[0].y, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakE_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakE;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/5_Keep", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakF_waypoints[0].x, PushJazakF_waypoints[0].y, CharacterRenderer.transform.position.z);
        // Upward offset again for segment F.
        JazakRenderer.transform.position = new Vector3(PushJazakF_waypoints[0].x, PushJazakF_waypoints[0].y + 0.5f, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakF_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakF;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/4_Mines", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakG_waypoints[0].x, PushJazakG_waypoints[0].y, CharacterRenderer.transform.position.z);
        // Leftward offset for segment G.
        JazakRenderer.transform.position = new Vector3(PushJazakG_waypoints[0].x - 0.5f, PushJazakG_waypoints[0].y, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakG_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakG;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/3_Caverns", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakH_waypoints[0].x, PushJazakH_waypoints[0].y, CharacterRenderer.transform.position.z);
        JazakRenderer.transform.position = new Vector3(PushJazakH_waypoints[0].x, PushJazakH_waypoints[0].y + 0.5f, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakH_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakH;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/2_woods", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakI_waypoints[0].x, PushJazakI_waypoints[0].y, CharacterRenderer.transform.position.z);
        JazakRenderer.transform.position = new Vector3(PushJazakI_waypoints[0].x, PushJazakI_waypoints[0].y + 0.5f, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakI_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakI;
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }



        yield return new WaitForSeconds(2f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;


        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + 0.02f);

        }
        MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);

        yield return new WaitForSeconds(1f);

        CharacterAnimator.enabled = false;
        isCharacterDoneMoving = true;
        currentCharacterWaypoint = -1;

        animationPlaying = AnimationToPlay.None;
        AnimationSpeed = .05f;

        CharacterRenderer.transform.position = new Vector3(PushJazakJ_waypoints[0].x, PushJazakJ_waypoints[0].y, CharacterRenderer.transform.position.z);
        JazakRenderer.transform.position = new Vector3(PushJazakJ_waypoints[0].x, PushJazakJ_waypoints[0].y + 0.5f, CharacterRenderer.transform.position.z);
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, PushJazakJ_waypoints[0].y, mainCamera.transform.position.z);

        animationPlaying = AnimationToPlay.PushJazakJ;
        // The coroutine ends once the screen clears; PushJazakJ keeps walking and its completion
        // takes the ending to phase 19.
        while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0)
        {
            yield return new WaitForSeconds(.01f);
            GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a - 0.01f);
        }
    }

    /// <summary>
    /// Final walk at speed 2 with Jazak left behind; its end opens four narrator lines, and
    /// DialogAction loads CityMapScene after the last one.
    /// </summary>
    private void RunIntoDistance()
    {
        this.AnimationSpeed = 2;
        // The character's name is joined into the first line, while the name tags are all empty
        // strings, so OnGUI draws an empty name with the large style.
        AnimateCharacterAlongWaypoints(RunIntoDistance_waypoints, CharacterRenderer, CharacterAnimator, new List<string> { "And so, " + GameData.CharacterName + " ventured off into the distance, looking for a way to bring his friend back from his petrified state.",
            "As the volcano cooled back down, the animals started to come back to their senses and the entrance to Lyyn Cavern was sealed.",
            "Finally, after long debate, the town's people held a proper funeral for the late King Edgar and Morgoth, who were just puppets in the grand scheme.",
            "(Your progress is now saved. Feel free to try to beat Morgoth again, or reset the game at your house and try with another character class)"
            }, false,
            new List<DialogBoxHud.Position> {
                DialogBoxHud.Position.Right,
                DialogBoxHud.Position.Right,
                DialogBoxHud.Position.Right,
                DialogBoxHud.Position.Right},
              new List<Texture2D> { GameData.getGoodNaratorTexture(), GameData.getGoodNaratorTexture(), GameData.getGoodNaratorTexture(), GameData.getGoodNaratorTexture() },
            new List<string> { string.Empty, string.Empty, string.Empty, string.Empty },

            new List<string> { "GENERIC", "GENERIC", "GENERIC", "GENERIC" });


    }

}
