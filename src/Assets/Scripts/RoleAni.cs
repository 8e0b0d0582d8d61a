/*
 * Triggers the role's work, sleep and idle animations through static methods that use the Animator
 * stored in a static field by this script's Start. It also records the first entry into the game
 * in PlayerPrefs.
 */
using UnityEngine;

// 角色动画：工作，睡觉，空闲
public class RoleAni : MonoBehaviour {

	static Animator animator;

	void Start () {
		animator = gameObject.GetComponent<Animator>();
	}

	public static void Work() { animator.SetTrigger("work"); }
	public static void Sleep() { animator.SetTrigger("sleep"); }
	public static void Idle() { animator.SetTrigger("idle"); }
	public static void SleeptoWork() { animator.SetTrigger("sleeptowork"); }
	public static void WorktoSleep() { animator.SetTrigger("worktosleep"); }

	// 第一次进入游戏
	public static bool FirstEnter() {
		// Once 'DearPlayer' holds 'yes', every later call returns false, also in later runs,
		// because PlayerPrefs are kept on disk.
		if (PlayerPrefs.GetString("DearPlayer") == "yes")
			return false;
		PlayerPrefs.SetString("DearPlayer", "yes");
		return true;
	}
}
