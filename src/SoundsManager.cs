/*
 * Central sound player that holds one AudioSource per game sound and exposes a method per sound,
 * which plays it only while sounds are enabled. The enabled flag is stored in PlayerPrefs under
 * "SoundsActive". Initialize sets the static Instance, seeds or reads that key, and then applies
 * the mute state to the background track. The background source is muted rather than skipped, so
 * it keeps playing silently when sounds are off, while every other sound is simply not started.
 */
using System;
using UnityEngine;

public class SoundsManager : MonoBehaviour, IInitialiazable 
{
	/// <summary>
	/// Inspector default, used only on a first launch when PlayerPrefs has no stored value yet;
	/// after that the stored value overrides it.
	/// </summary>
	[SerializeField]
	bool soundsActive;

    void IInitialiazable.Initialize()
    {
		// Instance stays null until Initialize has run on this component.
		Instance = this;

		// The first run writes the Inspector default (true stored as 1, false as 0). Later runs go
		// through the SoundsActive setter, which also saves the value again and mutes or unmutes
		// backGound.
		if (!PlayerPrefs.HasKey("SoundsActive"))
			PlayerPrefs.SetInt("SoundsActive", Convert.ToInt32(soundsActive));
		else
			SoundsActive= Convert.ToBoolean(PlayerPrefs.GetInt("SoundsActive"));

		// Applies the mute state explicitly, because the first-run branch does not call the
		// setter; without this, backGound would keep whatever mute it had in the scene.
		BackGound();
	}

	public static SoundsManager Instance { get; private set; }

	public bool SoundsActive
	{
		get
		{
			return soundsActive;
		}
		// Every assignment writes PlayerPrefs at once and syncs backGound's mute, so a toggle is
		// saved and audible with no further calls. backGound must be assigned before the setter
		// runs.
		set
		{
			soundsActive = value;
			PlayerPrefs.SetInt("SoundsActive", Convert.ToInt32(soundsActive));
			backGound.mute = !value;
		}
	}


	public AudioSource backGound;
    [Space(10)]
    public bool backGoundOnAwake = true;
    public AudioSource hintUsed;
    public AudioSource itemFinding;
    public AudioSource flashLight;
    public AudioSource takeItem;
    public AudioSource choseItem;
    public AudioSource goToLocation;
    public AudioSource numbersAndButtons;
    public AudioSource doorAndLocksOpening;
    public AudioSource locked;
    public AudioSource freezing;
    public AudioSource tattoo;
    public AudioSource turnOnSink;
    public AudioSource opening;
    public AudioSource woodenOpening;
    public AudioSource fireCandle;
    public AudioSource bird;
    public AudioSource breakGlass;
    public AudioSource screwsOut;
    public AudioSource metalBreaking;
    public AudioSource itemFound;
    public AudioSource metalHit;
    public AudioSource fightingWithClubs;
    public AudioSource coinsFalling;
    public AudioSource prisonerLoses;
    public AudioSource curWire;
    public AudioSource strangling;
    public AudioSource whistling;
    public AudioSource oooYeah;
    public AudioSource eating;
    public AudioSource thankYou;
    public AudioSource tv; 
    public AudioSource potatosInFire;
    public AudioSource waterPouring;
    public AudioSource diging;
    public AudioSource firing;
    public AudioSource barcking;
    public AudioSource fixingLadder;
    public AudioSource breakingGear;
    public AudioSource electricBzzz;
    public AudioSource openCarDoor;
    public AudioSource carEngineShort;
    public AudioSource carEngineLong;
    /// <summary>
    /// Candidates for TerminalPressed; one is chosen at random on each call.
    /// </summary>
    public AudioSource[] terminalSounds;


    public System.EventHandler updateEvent = delegate { };

    /// <summary>
    /// Mute is the inverse of SoundsActive, so the track keeps advancing while it is silenced.
    /// </summary>
    public void BackGound()
    {
        backGound.mute = !SoundsActive;
    }

    /// <summary>
    /// Play restarts the clip, and the mute call that follows means that with sounds off it starts
    /// but stays silent.
    /// </summary>
    public void BackGoundLaunch()
    {

        backGound.Play();
        BackGound();


    }

    /// <summary>
    /// Pattern shared by every play method below: do nothing while sounds are off, otherwise call
    /// Play on the matching source, which restarts it if it is already playing.
    /// </summary>
    public void HintUsed()
    {
        if (SoundsActive)
            hintUsed.Play();
    }

    public void ItemFinding()
    {
        if (SoundsActive)
            itemFinding.Play();
    }

    public void FlashLight()
    {
        if (SoundsActive)
            flashLight.Play();
    }

    public void TakeItem()
    {
        if (SoundsActive)
            takeItem.Play();
    }

    public void ChoseItem()
    {
        if (SoundsActive)
            choseItem.Play();
    }

    public void GoToLocation()
    {
        if (SoundsActive)
            goToLocation.Play();
    }

    public void NumbersAndButtons()
    {
        if (SoundsActive)
            numbersAndButtons.Play();
    }

    public void DoorAndLocksOpening()
    {
        if (SoundsActive)
            doorAndLocksOpening.Play();
    }

    public void Locked()
    {
        if (SoundsActive)
            locked.Play();
    }

    public void Freezing()
    {
        if (SoundsActive)
            freezing.Play();
    }

    public void Tattooing()
    {
        if (SoundsActive)
            tattoo.Play();
    }

    public void TurnOnSink()
    {
        if (SoundsActive)
            turnOnSink.Play();
    }

    public void Open()
    {
        if (SoundsActive)
            opening.Play();
    }

    public void WoodenOpen()
    {
        if (SoundsActive)
            woodenOpening.Play();
    }

    public void FireCandle()
    {
        if (SoundsActive)
            fireCandle.Play();
    }

    public void Bird()
    {
        if (SoundsActive)
            bird.Play();
    }

    public void BreakGlass()
    {
        if (SoundsActive)
            breakGlass.Play();
    }

    public void ScrewOut()
    {
        if (SoundsActive)
            screwsOut.Play();
    }

    public void MetalBreaking()
    {
        if (SoundsActive)
            metalBreaking.Play();
    }

    public void ItemFound()
    {
        if (SoundsActive)
            itemFound.Play();
    }

    public void HittingWithMetal()
    {
        if (SoundsActive)
            metalHit.Play();
    }

    public void FightingWithClubs()
    {
        if (SoundsActive)
            fightingWithClubs.Play();
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so with three terminal sounds the index is 0,
    /// 1 or 2. An empty array throws here when sounds are on.
    /// </summary>
    public void TerminalPressed()
    {
        if (SoundsActive)
            terminalSounds[UnityEngine.Random.Range(0, terminalSounds.Length)].Play();
    }

    public void CoinsFalling()
    {
        if (SoundsActive)
            coinsFalling.Play();
    }

    public void PrisonerLoses()
    {
        if (SoundsActive)
            prisonerLoses.Play();
    }

    public void CutWire()
    {
        if (SoundsActive)
            curWire.Play();
    }

    public void Strangling()
    {
        if (SoundsActive)
            strangling.Play();
    }

    public void Whistling()
    {
        if (SoundsActive)
            whistling.Play();
    }

    public void OooYeah()
    {
        if (SoundsActive)
            oooYeah.Play();
    }

    public void Eating()
    {
        if (SoundsActive)
            eating.Play();
    }

    public void ThankYou()
    {
        if (SoundsActive)
            thankYou.Play();
    }

    public void TV()
    {
        if (SoundsActive)
            tv.Play();
    }

    public void PotatosInFire()
    {
        if (SoundsActive)
            potatosInFire.Play();
    }

    public void WaterPouring()
    {
        if (SoundsActive)
            waterPouring.Play();
    }

    public void Diging()
    {
        if (SoundsActive)
            diging.Play();
    }

    public void Firing()
    {
        if (SoundsActive)
            firing.Play();
    }

    public void Barcking()
    {
        if (SoundsActive)
            barcking.Play();
    }

    public void FixingLadder()
    {
        if (SoundsActive)
            fixingLadder.Play();
    }

    public void BreakingGear()
    {
        if (SoundsActive)
            breakingGear.Play();
    }

    public void ElectricBzzz()
    {
        if (SoundsActive)
            electricBzzz.Play();
    }

    public void OpenCarDoor()
    {
        if (SoundsActive)
            openCarDoor.Play();
    }

    public void CarEngineShort()
    {
        if (SoundsActive)
            carEngineShort.Play();
    }

    public void CarEngineLong()
    {
        if (SoundsActive)
            carEngineLong.Play();
    }
}
