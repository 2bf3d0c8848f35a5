using UnityEngine;

/// <summary>
/// Counts the player's kills in a row. A kill within comboTime of the last one adds to the combo, and a longer
/// pause starts it again from zero. Every comboThreshhold kills in a row set crossedComboThreshhold, which the HUD
/// clears when it shows the combo.
/// </summary>
public class ComboController : MonoBehaviour
{
	public float comboTime = 3f;
	public int comboThreshhold = 5;

	[HideInInspector] public int currCombo;
	[HideInInspector] public bool crossedComboThreshhold;

	private float timeSinceKill;

	void Start()
	{
		Singleton<EventObserver>.Instance.AddEnemyKillDelegate(EnemyKilled);
	}

	void OnDestroy()
	{
		Singleton<EventObserver>.Instance.RemoveEnemyKillDelegate(EnemyKilled);
	}

	void Update()
	{
		if (currCombo > 0)
		{
			timeSinceKill += Time.deltaTime;
			if (timeSinceKill > comboTime)
			{
				currCombo = 0;
			}
		}
	}

	public void EnemyKilled(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		currCombo++;
		timeSinceKill = 0f;
		if (currCombo % comboThreshhold == 0)
		{
			crossedComboThreshhold = true;
		}
	}
}
