/*
 * Drives the temple healer scene's display. It finds its UI pieces, greets the player, switches
 * between the normal button row and a Yes/No confirmation box, and feeds priest lines to the
 * scene's DialogBox. The input script calls ShowMessageBox, HideMessageBox and MakeShopOwnerTalk,
 * and it reads and writes UsingSteps between clicks. The grey overlay's enabled state doubles as
 * the record of whether the confirmation box is open, and Update uses it to decide what Escape
 * does. When steps are switched off in GameData, the step-payment button is greyed out every time
 * the normal row is restored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempleMain_Setup : MonoBehaviour
{
    public SpriteRenderer messageBoxFrame;
    public SpriteRenderer greyOverlay;
    public GUIText messageBoxLabel;
    public GUIText dialogText;
    public GUIText saveText;
    public GUIText healText;
    public GUIText backText;
    public BoxCollider2D btnSaveCollider;
    public BoxCollider2D btnHealCollider;
    public BoxCollider2D btnBackCollider;
    public BoxCollider2D btnYesCollider;
    public BoxCollider2D btnNoCollider;
    public SpriteRenderer btnSaveRenderer;
    public SpriteRenderer btnHealRenderer;
    public SpriteRenderer btnBackRenderer;
    public SpriteRenderer btnYesRenderer;
    public SpriteRenderer btnNoRenderer;
    /// <summary>
    /// True when the pending confirmation pays with steps. It is set by the two payment buttons and
    /// read when Yes is pressed.
    /// </summary>
    public bool UsingSteps = false;

    /// <summary>
    /// Greys out the step-payment button, its label and its icon, and stops the button taking
    /// clicks. The icon is looked up by the name "iconSave" on each call.
    /// </summary>
    private void disableStepButton()
    {
        this.btnSaveCollider.enabled = false;
        this.btnSaveRenderer.color = (new Color(.15f, .15f, .15f));
        this.saveText.color = (Color.black);

        GameObject.Find("iconSave").GetComponent<SpriteRenderer>().color = (new Color(.15f, .15f, .15f));
    }

    void Start()
    {
        DialogBoxHud.CurrentVoiceId = string.Empty;
        // Components must be resolved before HideMessageBox, which writes to all of them.
        LoadComponents();
        HideMessageBox();

        List<string> text;

        // The greeting depends on the intro state and on whether steps are counted; the step
        // setting also decides whether the step price is mentioned.
        if (GameData.IntroPhase > 0)
        {
            if (GameData.StepSetting == (int)GameData.StepSettingEnum.None)
            {
                text = new List<string>();
                text.Add("Oh you are hurt!");
                text.Add("Whenever you are injured, come see me for healing");
                text.Add("Waiting will slowly heal you as well");
                text.Add("(Tap on a button to heal your wounds)");
                this.MakeShopOwnerTalk(text);
            }
            else
            {
                text = new List<string>();
                text.Add("Oh you are hurt!");
                text.Add("Whenever you are injured, come see me for healing");
                text.Add("Walking around will slowly heal you as well");
                text.Add("(Tap on a button to heal your wounds)");
                this.MakeShopOwnerTalk(text);
            }
        }
        else
        {
            if (GameData.StepSetting == (int)GameData.StepSettingEnum.None)
            {
                text = new List<string>();
                text.Add("Here you can rest and heal all your HP for " + GameData.CostForInn + " gold");
                this.MakeShopOwnerTalk(text);
            }
            else
            {
                text = new List<string>();
                text.Add("Here you can rest and heal all your HP for " + GameData.CostForInn + " gold or " + GameData.StepsForInn + " steps");
                this.MakeShopOwnerTalk(text);
            }
        }
    }

    /// <summary>
    /// Escape mirrors the on-screen buttons: with the box open it acts like No, otherwise like
    /// Back. Unlike the buttons, it plays no sounds.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            List<string> text;

            // Only ShowMessageBox enables the overlay, so its state tells whether a Yes/No
            // question is pending.
            if (greyOverlay.enabled)
            {
                if (GameData.IntroPhase > 0)
                {
                    HideMessageBox();
                    text = new List<string>();
                    text.Add("Don't be so stubborn... please let me heal you");
                    text.Add("(Tap on a button to heal your wounds)");
                    this.MakeShopOwnerTalk(text);
                }
                else
                {
                    HideMessageBox();
                    text = new List<string>();
                    text.Add("Come back if you change your mind...");
                    this.MakeShopOwnerTalk(text);
                }
            }
            else
            {
                if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP < GameData.MaxHp)
                {
                    text = new List<string>();
                    text.Add("Please don't leave while in this state.  Let me heal you first");
                    text.Add("(Tap on a button to heal your wounds)");
                    this.MakeShopOwnerTalk(text);
                }
                else if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP >= GameData.MaxHp)
                {
                    // Full HP during the intro advances the intro phase and leaves without saving,
                    // as the Back button does.
                    ++GameData.IntroPhase;
                    SceneManager.LoadScene("CityMapScene");
                }
                else
                {
                    SaveDataManager.Instance.Save();
                    SceneManager.LoadScene("CityMapScene");
                }
            }
        }
    }

    /// <summary>
    /// Shows every line in text as spoken by the priest. One Right position and one priest sprite
    /// are added per line, so the three lists DialogBox reads all have the same length.
    /// </summary>
    public void MakeShopOwnerTalk(List<string> text)
    {
        DialogBox d = GameObject.Find("DialogWindow").GetComponent<DialogBox>();
        Sprite shopOwnerSprite = GameData.getTemplePriestSprite();

        // Fresh position and sprite lists are made on each call, so earlier speakers never carry
        // over.
        d.TextOffset = .18f;
        d.entryPosition = new List<DialogBox.Position>();
        d.entrySprites = new List<Sprite>();

        for (int lineplacement = 0; lineplacement < text.Count; ++lineplacement)
        {
            d.entryPosition.Add(DialogBox.Position.Right);
            d.entrySprites.Add(shopOwnerSprite);
        }

        // The caller's list is handed over as the entry text by reference. Initialize runs last so
        // it sees the complete lists.
        d.entrytext = text;
        d.Initialize();
    }

    /// <summary>
    /// Opens the Yes/No question. The main labels are dimmed and blanked, Heal and Back stay
    /// visible but stop taking clicks, the step button is hidden, and only Yes and No respond.
    /// </summary>
    public void ShowMessageBox(string messageBoxText)
    {
        this.backText.color = new Color(.05f, .05f, .05f);
        this.messageBoxLabel.text = messageBoxText;
        this.healText.text = string.Empty;
        this.saveText.text = string.Empty;
        this.dialogText.color = new Color(.05f, .05f, .05f);
        // The formatter runs after the label text is set, so it works on the new question.
        this.messageBoxLabel.GetComponent<StringFormatter>().FormatText();

        this.btnYesRenderer.enabled = true;
        this.btnYesCollider.enabled = true;

        this.btnNoRenderer.enabled = true;
        this.btnNoCollider.enabled = true;

        this.btnHealRenderer.enabled = true;
        this.btnHealCollider.enabled = false;

        this.btnSaveCollider.enabled = false;
        this.btnSaveRenderer.enabled = false;

        this.greyOverlay.enabled = true;

        this.btnBackRenderer.enabled = true;
        this.btnBackCollider.enabled = false;

        this.messageBoxFrame.enabled = true;
    }

    /// <summary>
    /// Restores the normal button row and closes the question box. This re-enables the step
    /// button's collider, which is why disableStepButton has to run again whenever steps are off.
    /// </summary>
    public void HideMessageBox()
    {
        this.backText.color = Color.blue;
        this.dialogText.color = Color.white;
        // Both payment buttons are given the same label.
        this.healText.text = "HEAL";
        this.saveText.text = "HEAL";
        this.messageBoxLabel.text = string.Empty;

        this.messageBoxFrame.enabled = false;
        this.greyOverlay.enabled = false;
        this.btnYesRenderer.enabled = false;
        this.btnYesCollider.enabled = false;
        this.btnNoRenderer.enabled = false;
        this.btnNoCollider.enabled = false;

        this.btnHealRenderer.enabled = true;
        this.btnHealCollider.enabled = true;

        this.btnSaveCollider.enabled = true;
        this.btnSaveRenderer.enabled = true;

        this.btnBackRenderer.enabled = true;
        this.btnBackCollider.enabled = true;

        if (GameData.StepSetting == (int)GameData.StepSettingEnum.None)
        {
            this.disableStepButton();
        }
    }

    /// <summary>
    /// Fills only the references left unset in the Inspector, looking objects up by scene name. One
    /// named button object supplies both its collider and its renderer.
    /// </summary>
    private void LoadComponents()
    {
        if (this.saveText == null)
        {
            this.saveText = GameObject.Find("SaveText").GetComponent<GUIText>();
        }

        if (this.healText == null)
        {
            this.healText = GameObject.Find("HealText").GetComponent<GUIText>();
        }

        if (this.backText == null)
        {
            this.backText = GameObject.Find("BackText").GetComponent<GUIText>();
        }

        if (this.messageBoxLabel == null)
        {
            this.messageBoxLabel = GameObject.Find("MessageBoxLabel").GetComponent<GUIText>();
        }

        if (this.dialogText == null)
        {
            this.dialogText = GameObject.Find("TextArea").GetComponent<GUIText>();
        }

        if (this.messageBoxFrame == null)
        {
            this.messageBoxFrame = GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>();
        }

        if (this.greyOverlay == null)
        {
            this.greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
        }

        if (this.btnSaveCollider == null)
        {
            this.btnSaveCollider = GameObject.Find("ButtonSave").GetComponent<BoxCollider2D>();
        }

        if (this.btnSaveRenderer == null)
        {
            this.btnSaveRenderer = GameObject.Find("ButtonSave").GetComponent<SpriteRenderer>();
        }

        if (btnHealCollider == null)
        {
            this.btnHealCollider = GameObject.Find("ButtonHeal").GetComponent<BoxCollider2D>();
        }

        if (btnHealRenderer == null)
        {
            this.btnHealRenderer = GameObject.Find("ButtonHeal").GetComponent<SpriteRenderer>();
        }

        if (btnYesCollider == null)
        {
            this.btnYesCollider = GameObject.Find("btnYes").GetComponent<BoxCollider2D>();
        }

        if (btnYesRenderer == null)
        {
            this.btnYesRenderer = GameObject.Find("btnYes").GetComponent<SpriteRenderer>();
        }

        if (btnNoCollider == null)
        {
            this.btnNoCollider = GameObject.Find("btnNo").GetComponent<BoxCollider2D>();
        }

        if (btnNoRenderer == null)
        {
            this.btnNoRenderer = GameObject.Find("btnNo").GetComponent<SpriteRenderer>();
        }

        if (btnBackCollider == null)
        {
            this.btnBackCollider = GameObject.Find("ButtonBack").GetComponent<BoxCollider2D>();
        }

        if (btnBackRenderer == null)
        {
            this.btnBackRenderer = GameObject.Find("ButtonBack").GetComponent<SpriteRenderer>();
        }
    }
}
