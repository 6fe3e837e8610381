/*
 * Pause panel: enabling it freezes time, marks shengziControl as paused and pops the panel in.
 * Resume shrinks the panel and only then restores time and clears the flag.
 */
using UnityEngine;

public class PauseControl : MonoBehaviour {

	public Transform Obj;
	void OnEnable () {

		Obj.localScale = Vector3.zero;
		Time.timeScale = 0;
		shengziControl.Instace._isPause= true;
		LeanTween.scale (this.Obj.gameObject, new Vector3 (1f, 1f, 1f), .6f).setEase (LeanTweenType.easeOutBack).setIgnoreTimeScale (true);
	}
	public void Resume(){
		// The tweens ignore the time scale, because otherwise they could not run while it is 0.
		LeanTween.scale (this.Obj.gameObject, Vector3.zero, .6f).setEase(LeanTweenType.easeInBack).setIgnoreTimeScale (true).setOnComplete (() => {
			Time.timeScale = 1;
			shengziControl.Instace._isPause= false;
			gameObject.SetActive(false);
		});
	}
	public  void Home(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
		Time.timeScale = 1;
	}

}
