/*
 * Popup data for continuing after death: resume and cancel actions, the attack, source object and
 * collision, and a static Instance slot that starts null.
 */
using System;
using UnityEngine;

public class ContinueAfterDyingPopupModel : StandardPopupDataModel
{
	public Action resumeAction;
	public Action cancelAction;
	
	public AttackInfo damage;
	public GameObject sourceObject;
	public Collision collision;
	
	public static ContinueAfterDyingPopupModel Instance = null;
}
