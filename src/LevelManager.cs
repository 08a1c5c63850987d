/*
 * Sets up the level scene from the 1-based level number saved under "CurrentLevel", activating
 * that level's object and showing its time, ammo and target values.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	public GameObject[] levels;
	public Transform player;
	public int argu;
	public int[] ammo;
	public float[] Time;
	public int[] Targets;
	public Text timetxt, Bulletstxt, targettxt;

	void Start()
	{
		if (MusicManger.ins)
		{
			MusicManger.ins.Music();
		}
		argu = PlayerPrefs.GetInt("CurrentLevel", 1);
		// Stored level numbers start at 1 while the arrays start at 0, so level 1 reads entry 0 of
		// every array.
		argu--;
		print("Level Index: " + argu);
		levels[argu].SetActive(true);

		timetxt.text = Time[argu].ToString();
		Bulletstxt.text = ammo[argu].ToString();
		targettxt.text = Targets[argu].ToString();

		AdvancedShooterKit.AmmoBackpack.AddAmmo(0, ref ammo[argu]);
	}
}
