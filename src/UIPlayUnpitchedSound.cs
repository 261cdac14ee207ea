/*
 * Plays an UnpitchedSoundPlayer sound at the set volume and pitch when the event selected by
 * trigger happens on this object. The NGUI input messages check canPlay before playing, while the
 * enable and disable callbacks play without that check.
 */
using UnityEngine;

/// <summary>
/// Simple script that allows you to play a sound by clicking on the object it's attached to.
/// </summary>

[AddComponentMenu("Play Unpitched Sound")]
public class UIPlayUnpitchedSound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	public UnpitchedSoundPlayer.SoundTypes soundType;
	public Trigger trigger = Trigger.OnClick;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(0f, 2f)]
	public float pitch = 1f;

	/// <summary>
	/// Last hover or press state, shared by OnHover and OnPress, so a repeated identical event does
	/// not replay the sound under those triggers.
	/// </summary>
	bool mIsOver = false;

	/// <summary>
	/// False while this component is disabled or while an attached UIButton is disabled; an object
	/// with no UIButton counts as playable.
	/// </summary>
	bool canPlay
	{
		get
		{
			if (!enabled) return false;

			UIButton btn = GetComponent<UIButton>();
			return (btn == null || btn.isEnabled);
		}
	}

	void OnEnable ()
	{
		if (trigger == Trigger.OnEnable)
		{
			UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
		}
	}

	void OnDisable ()
	{
		if (trigger == Trigger.OnDisable)
		{
			UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
		}
	}

	void OnHover (bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay && (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut))
		{
			UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
		}
	}

	void OnPress (bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease))
		{
			UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
		}
	}

	void OnClick ()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
		}
	}

	void OnSelect (bool isSelected)
	{
		// A deselection is always passed on as a hover-out, while a selection counts as a hover
		// only under the controller scheme.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}

	/// <summary>
	/// The only path that plays for the Custom trigger; it ignores both trigger and canPlay.
	/// </summary>
	public void Play()
	{
		UnpitchedSoundPlayer.Instance.playSound(soundType, volume, pitch);
	}
}
