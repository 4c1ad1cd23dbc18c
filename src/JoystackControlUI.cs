/*
 * Moves an on-screen joystick knob with any touch on the left half of the screen and turns the
 * knob's offset from its start position into a movement direction. Each Update reads touches,
 * follows the finger and clamps the knob to MoveMaxDistance. It then sets MovePosiNorm and the
 * eight-way FiexdMovePosiNorm for other scripts to read.
 */
using UnityEngine;

//摇杆UI控制
public class JoystackControlUI : MonoBehaviour {
	[HideInInspector]
	public Vector3 MovePosiNorm;//摇杆拖拽方向
	[HideInInspector]
	public Vector3 FiexdMovePosiNorm;

	[SerializeField]
	private float MoveMaxDistance = 150;//摇杆最大移动距离
	[SerializeField]
	private float ActiveMoveDistance = 1;//摇杆能激活的阀值距离
	
	private Vector3 Origin;//记录摇杆中心点
	private bool isDrag;//摇杆是否可以拖拽
	private Vector2 TouchPosi;//保存单击持续时的屏幕坐标
	private float dis;

	private void Start () {
		Origin = transform.localPosition;
	}
	
	private void Update () {
		//检测摇杆点击状态
		TouchControlUI();
		//是否可以拖动 
		if(isDrag){	
			transform.position = UICamera.currentCamera.ScreenToWorldPoint(TouchPosi);
		}
		//与摇杆中心做比较
		dis = Vector3.Distance(transform.localPosition, Origin);
		//摇杆最大移动距离判断
		if(dis >= MoveMaxDistance){
			// Scales the offset back onto the limit circle: an offset of (300, 0) with a limit of
			// 150 becomes (150, 0).
			Vector3 pos = Origin + (transform.localPosition - Origin) * MoveMaxDistance/dis;
			transform.localPosition = pos;
		}
		//摇杆能否激活判断并设置摇杆拖拽方向
		if(Vector3.Distance(transform.localPosition, Origin) > ActiveMoveDistance){
			MovePosiNorm = (transform.localPosition - Origin).normalized;
		}else{
			MovePosiNorm = Vector3.zero;
		}

		JudegAngleMove();
	}

	//摇杆不可拖动
	public void NoDrag(){
		isDrag = false;
	}
	
	//摇杆可以拖动
	public void YesDrag(){
		isDrag = true;
	}
	
	//摇杆归位置
	public void ReleaseOriginPosi(){
		transform.localPosition = Origin;
	}

	//根据摇杆移动的方向对箭头移动方向进行精确（8个方向）
	private void JudegAngleMove(){
		// A zero x offset makes the division infinite, and Atan then returns plus or minus 90
		// degrees, which the up and down cases catch. Offsets under ActiveMoveDistance never reach
		// these checks.
		float AtanAngle = Mathf.Atan((transform.localPosition.y - Origin.y)/(transform.localPosition.x - Origin.x));
		float Angle = AtanAngle * 180/Mathf.PI;
		float upOrDown = (transform.localPosition - Origin).normalized.y;
		
		if(Vector3.Distance(transform.localPosition, Origin) > ActiveMoveDistance){
			if(upOrDown >= 0){
				if(Angle < -67.5f && Angle >= -90f || Angle > 67.5 && Angle <= 90f){ FiexdMovePosiNorm = new Vector3(0f, 0.8f, 0f); }//向上 
			}else if(upOrDown <= 0){ 
				if(Angle < -67.5f && Angle >= -90f || Angle > 67.5 && Angle <= 90f){ FiexdMovePosiNorm = new Vector3(0f, -0.8f, 0f); }//向下 
			}
			
			// y/x is negative when x is negative and y is positive, so an offset of (-30, 30)
			// gives -45 degrees with upOrDown positive and selects up-left. Angles of exactly 0,
			// 22.5 or 67.5 degrees match no case and keep the previous direction.
			if(upOrDown >= 0 && Angle < 0 && Angle > -22.5 || upOrDown <= 0 && Angle > 0 && Angle < 22.5f){ FiexdMovePosiNorm = new Vector3(-1f, 0f, 0f); }//向左
			else if(upOrDown >= 0 && Angle < 22.5 && Angle > 0f || upOrDown <= 0 && Angle > -22.5f && Angle < 0){ FiexdMovePosiNorm = new Vector3(1f, 0f, 0f); }//向右
			else if(upOrDown > 0 && Angle < -22.5 && Angle > -67.5){ FiexdMovePosiNorm = new Vector3(-0.65f, 0.65f, 0f); }//向左上
			else if(upOrDown > 0 && Angle < 67.5 && Angle > 22.5){ FiexdMovePosiNorm = new Vector3(0.65f, 0.65f, 0f); }//向右上
			else if(upOrDown < 0 && Angle < 67.5 && Angle > 22.5){ FiexdMovePosiNorm = new Vector3(-0.65f, -0.65f, 0f); }//向左下
			else if(upOrDown < 0 && Angle < -22.5 && Angle > -67.5){ FiexdMovePosiNorm = new Vector3(0.65f, -0.65f, 0f); }//向右下
		}else{
			FiexdMovePosiNorm = Vector3.zero;
		}
	}

	//摇杆UI的点击状态控制摇杆拖动状态
	private void TouchControlUI(){
		// The last active left-half touch sets TouchPosi. With no such touch, dragging stops and
		// the knob snaps back. This overrides NoDrag and YesDrag every frame.
		bool istouch = false;
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Ended) continue;
			if(t.phase == TouchPhase.Canceled) continue;
			//检测屏幕左侧区域的输入
			if(t.position.x < Screen.width / 2){
				istouch = true;
				isDrag = true;
				TouchPosi = t.position;
			}
		}
		if(Input.touchCount == 0 || !istouch){
			isDrag = false;
			ReleaseOriginPosi();
		}
	}
}
