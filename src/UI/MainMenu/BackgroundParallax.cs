using UnityEngine;
using System.Collections.Generic;

public class BackgroundParallax : MonoBehaviour {
	public List<ParallaxLayer> layers; // 各层
	
	private Transform cam;                // Main Camera
	private Vector3 previousCamPos; // 记录Camera在前一帧的位置

	void Awake() {
		cam = Camera.main.transform;
	}
		// Use this for initialization
	void Start () {
		previousCamPos = cam.position;
	}
	// Update is called once per frame
	void Update () {
		// 计算相机前后两帧移动之间的差值
		float parallax = (cam.position.x - previousCamPos.x);
		
		// 按照每层的前后顺序, 乘以与其对应的Speed Ratio,从而得到不同的层相对位置
		for (int i = 0; i < layers.Count; i++) {
			layers[i].LayerPos.position += new Vector3(parallax * layers[i].SpeedRatio, 0, 0);	
		}
		
		// 更新前一帧
		previousCamPos = cam.position;
	}
}

[System.Serializable]
public class ParallaxLayer {
	public Transform LayerPos;             // 每层对应的位置
	
	[Range(0f, 1f)]
	public float SpeedRatio;
}
