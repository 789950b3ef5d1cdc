/*
 * Bobs a GameObject up and down along its local y axis, such as a diamond marker on the current
 * day's spot. Intial stores the centre, speed, half-range, starting offset and direction, then
 * shifts the object by that offset. Update steps y by speed times frame time toward the centre
 * plus or minus the half-range, and reverses direction once it reaches a bound. If Intial is never
 * called, the centre is 0, the half-range 100 and the speed 100 units per second.
 */
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// 上下浮动的粒子，如放在当日地点的钻石
    /// </summary>
    public class UpDownEff : MonoBehaviour
    {
        /// <summary>
        /// Update measures both bounds from this value, not from the transform's own position.
        /// </summary>
        private Vector2 _intialLocalPosition = new Vector2(0, 0);       //起始浮动的位置
        private float _ySpeed = 100;            //浮动速度
        private float _yShiftSet = 100;         //最大浮动范围
        private float _yShift;                  //已浮动距离
        private int _yShiftDirection = 1;       //浮动方向 1 向上 -1 向下

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// 设置基础信息
        /// </summary>
        /// <param name="intialLocalPosition">起始本地坐标</param>
        /// <param name="ySpeed">纵轴速度</param>
        /// <param name="yShiftSet">单向最大浮动位置</param>
        /// <param name="yShift">已浮动距离</param>
        /// <param name="yShiftDirection">浮动方向 1 上 －1 下</param>
        public void Intial(Vector2 intialLocalPosition, float ySpeed, float yShiftSet, float yShift, int yShiftDirection)
        {
            _intialLocalPosition = intialLocalPosition;
            _ySpeed = ySpeed;
            _yShiftSet = yShiftSet;
            _yShift = yShift;
            _yShiftDirection = yShiftDirection;
            // Any value other than 1 or -1 is forced to 1, because Update only moves the object in
            // those two cases.
            if (_yShiftDirection != -1 && _yShiftDirection != 1)
            {
                _yShiftDirection = 1;
            }
            //设置当前位置
            Vector3 tempPosition = this.gameObject.transform.localPosition;
            // Only the offset is applied here; the transform is not moved to intialLocalPosition.
            tempPosition.Set(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y + _yShift,
                this.gameObject.transform.localPosition.z);
            this.gameObject.transform.localPosition = tempPosition;
        }

        void Update()
        {

            //上下循环浮动
            if (_yShiftDirection == 1)
            {
                // One step can overshoot the bound by up to speed times frame time, and the
                // direction flips on the next frame. With centre 0, range 100 and speed 100,
                // rising from 0 takes one second, and each full sweep after that takes two.
                if (this.gameObject.transform.localPosition.y < _intialLocalPosition.y + _yShiftSet)
                {
                    this.gameObject.transform.localPosition = new Vector3(
                        this.gameObject.transform.localPosition.x,
                        this.gameObject.transform.localPosition.y + _ySpeed * Time.deltaTime,
                        this.gameObject.transform.localPosition.z);
                }
                else
                {
                    _yShiftDirection = -_yShiftDirection;
                }
            }
            else if (_yShiftDirection == -1)
            {
                if (this.gameObject.transform.localPosition.y > _intialLocalPosition.y - _yShiftSet)
                {
                    this.gameObject.transform.localPosition = new Vector3(
                        this.gameObject.transform.localPosition.x,
                        this.gameObject.transform.localPosition.y - _ySpeed * Time.deltaTime,
                        this.gameObject.transform.localPosition.z);
                }
                else
                {
                    _yShiftDirection = -_yShiftDirection;
                }
            }
        }
    }
}
