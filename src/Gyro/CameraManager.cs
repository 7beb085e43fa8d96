using UnityEngine;
using DG.Tweening;
using System.Collections;

namespace Gyro
{


    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// 高处位置
        /// </summary>
        public Transform highAnchor;
        /// <summary>
        /// 下降距离
        /// </summary>
        public float lowerDistance = 8f;
        /// <summary>
        /// 等待移动
        /// </summary>
        public float waitBeforeMove = 1f;
        /// <summary>
        /// 移动持续时间
        /// </summary>
        public float moveDuration = 2f;


        /// <summary>
        /// 降低相机的位置
        /// </summary>
        public void LowerCamera()
        {
            //获取主相机的位置
            Transform cam = Camera.main.transform;
            //高处的位置和航向
            cam.position = highAnchor.position;
            cam.rotation = highAnchor.rotation;
            //开启协程实现移动
            StartCoroutine(MoveCamera(cam));
        }

        /// <summary>
        /// 移动相机
        /// </summary>
        /// <returns>The camera.</returns>
        /// <param name="cam">Cam.</param>
        private IEnumerator MoveCamera(Transform cam)
        {
            //等待
            yield return new WaitForSeconds(waitBeforeMove);
            //初始化高处位置
            Vector3 startPos = highAnchor.position;

            float adjustDistance = lowerDistance;

            //当前屏幕比例
            float aspectRatio = (float)Screen.height / (float)Screen.width;

            //理想屏幕比例
            float idAspectRatio = 16f / 9f; // iPad, iPhone, etc

            //如果当前屏幕比例大于理想比例
            if (aspectRatio > idAspectRatio)
            {
                //修正
                adjustDistance = (lowerDistance * (idAspectRatio / aspectRatio)) -1;// factor out the reduction
            }
            //降低到指定的位置
            startPos.y -= adjustDistance;

            cam.DOMove(startPos, moveDuration)
                .SetEase(Ease.InOutCubic);
        }
    }

}
