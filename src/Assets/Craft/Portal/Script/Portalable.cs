/*
 * Clips a UISprite's fill while it passes through a Portal that lies below it. Trigger entry
 * claims one portal at a time and keeps it for clipping only when both sit in the same rounded x
 * column. SetCutoff turns the sprite's height above that portal's top into a fill fraction over a
 * 60-unit span. Trigger exit releases the portal and restores full fill.
 */
using System;
using UnityEngine;

public class Portalable : MonoBehaviour
{
	UISprite sprite = null;
	Portal portal = null;
	public GameObject nowportal;
	float mTop = 0.0f;

	// Use this for initialization
	void Start ()
	{
		sprite = this.gameObject.GetComponent<UISprite>();
	}

	// on portal
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.GetComponent<Portal>() != null)
		{
			if(other.transform.localPosition.y < this.transform.localPosition.y)
			{
				// A sprite already inside another portal ignores new ones until it leaves that
				// portal.
				if(nowportal != null && !nowportal.Equals(other.gameObject)){return;}
				portal = other.GetComponent<Portal>();
				portal.nowenter = this.gameObject;
				nowportal = other.gameObject;

				// Adding 0.5 before truncating rounds positive x to the nearest whole unit, so
				// 119.6 and 120.2 both give 120.
				int x_1 = (int)Math.Truncate(this.transform.localPosition.x + 0.5f);
				int x_2 = (int)Math.Truncate(portal.facs.top.x + 0.5f);
				// On a column mismatch, nowportal and the portal's nowenter stay set, but
				// SetCutoff and the exit reset do nothing for this portal.
				if(x_1 != x_2){portal = null;}
			}
		}
	}

	// exit portal
	void OnTriggerExit2D(Collider2D other)
	{
		if(nowportal != null && nowportal.Equals(other.gameObject)){nowportal = null;}
		if(portal == null){return;}
		if(other.GetComponent<Portal>() != portal){return;}
		portal = null;
		this.sprite.fillAmount = 1.0f;
	}

	void SetCutoff()
	{
		if(portal == null){return;}
		mTop = this.transform.localPosition.y + 30.0f;
		float cutoff = 0.0f;
		if (sprite.invert)
		{
			// The sprite's top edge is taken as 30 above its position. If the sprite's y equals
			// top.y, the value is 30 / 60 = 0.5.
			cutoff = (mTop - portal.facs.top.y) / 60.0f;
		}
		else
		{
			cutoff = 1.0f - ((mTop - portal.facs.top.y) / 60.0f);
			// Only the upper bound is clamped, so a sprite whose top is above the portal gives a
			// negative fill.
			if(cutoff > 1)
			{
				cutoff = 1;
			}
		}

		sprite.fillAmount = cutoff;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
