/*
 * Fits the attached camera's viewport to a centred 9:16 area, with bars above and below on taller
 * screens and at the sides on wider ones.
 */
using UnityEngine;

public class RatioAdapter : MonoBehaviour
{
		//画面の縦横比を保つためのスクリプト

		// Use this for initialization
		void Start ()
		{
				// (1) 変更したいアスペクト比を求める
				float width = 9.0f;
				float height = 16.0f;
				float aspect = width / height;
		
				// 現在のアスペクト比を求める
				float targetAspect = (float)Screen.width / Screen.height;

				// アスペクト比から比率(rect)を割り出す
				float ratio = targetAspect / aspect;
		
				// アタッチされているカメラを取得する
				Camera cameraComponent = GetComponent<Camera> ();

				// (2) レターボックス
				if (ratio < 1) {
						// 比率を取る
						Rect rect = cameraComponent.rect;
			
						// 横はそのまま
						rect.width = 1.0f;
			
						// 縦に比率を入れる
						rect.height = ratio;
			
						// 横位置は均等に
						rect.x = 0;
			
						// 縦位置は中央に
						rect.y = (1.0f - ratio) / 2.0f;

						// For a 1080x2400 screen, ratio is 0.45/0.5625 = 0.8, so the viewport is
						// 0.8 high and starts at y 0.1.
						cameraComponent.rect = rect;

				} else { // (3) ピラーボックス
						// For a 1536x2048 screen, ratio is 0.75/0.5625 = 1.333, so the width is
						// 0.75 and x is 0.125.
						float scale = 1.0f / ratio;
			
						Rect rect = cameraComponent.rect;
			
						rect.width = scale;
						rect.height = 1.0f;
			
						rect.x = (1.0f - scale) / 2.0f;
						rect.y = 0;
			
						cameraComponent.rect = rect;

				}

		}
}
