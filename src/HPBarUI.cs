/*
 * Drives an NGUI health bar with a back bar that trails behind and eases down to the current
 * value.
 */
using UnityEngine;

//血条
public class HPBarUI : MonoBehaviour {
	public UIProgressBar bar;
	public UIProgressBar barBack;
	public UILabel LaName;
	
	public float BarBackReduceSpeed = 0.1f;//血条后面的滞后管渐变速度
	
	private void Update(){
		// The back bar only falls, at BarBackReduceSpeed per second. At 0.1, catching up a drop
		// from 1.0 to 0.5 takes five seconds.
		if(bar.value < barBack.value){
			barBack.value -= Time.deltaTime * BarBackReduceSpeed;
		}
		//防止出现value为0出现黑块
		bar.foregroundWidget.gameObject.SetActive(bar.value == 0 ? false : true );
		barBack.foregroundWidget.gameObject.SetActive(barBack.value == 0 ? false : true);
	}
	//角色旋转同步
	public void UpdateRota(float angle){
		// Positive angles fill left to right. Zero and negative angles fill right to left and turn
		// the name 180 degrees about Y.
		if(angle > 0){
			bar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
			LaName.transform.localEulerAngles = new Vector3(0, 0, 0);
			barBack.fillDirection = UIProgressBar.FillDirection.LeftToRight;
		} else {
			bar.fillDirection = UIProgressBar.FillDirection.RightToLeft;
			LaName.transform.localEulerAngles = new Vector3(0, 180, 0);
			barBack.fillDirection = UIProgressBar.FillDirection.RightToLeft;
		}
	}
	
	//血条进度UI更新
	public void UpdateBar(int atValue, int maxValue){
		bar.value = (float)atValue / (float)maxValue;
	}
	
	//血条初始化
	public void InitBarName(string myName, int level){
		LaName.text = level.ToString() + "." + myName;
	}
}
