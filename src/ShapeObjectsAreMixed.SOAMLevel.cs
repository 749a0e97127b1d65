/*
 * Holds one level's settings in a struct whose fields are set only by the constructor and read
 * through getters. The settings are the number of shape kinds to draw from, the countdown timer,
 * the number of goals shown at once, the slope speed, the seconds between spawns, and whether the
 * mono shape set is used.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class ShapeObjectsAreMixed : Engine
{
    private struct SOAMLevel
    {
        private int _shape;
        private int _timer;
        private int _goal;
        private float _surfaceVelocity;
        private float _spawnShapeTime;
        private bool _shapeIsCromo;
        /// <summary>
        /// Only shape is required. For example, new SOAMLevel(4) gives timer -1, one goal, speed 2
        /// and a spawn every 1.6 seconds.
        /// </summary>
        public SOAMLevel(int shape, int timer = -1, int goal = 1, float surfaceVelocity = 2f, float spawnShapeTime = 1.6f, bool shapeIsCromo = false)
        {
            this._shape = shape;
            this._timer = timer;
            this._goal = goal;
            this._surfaceVelocity = surfaceVelocity;
            this._spawnShapeTime = spawnShapeTime;
            this._shapeIsCromo = shapeIsCromo;
        }

        public int GetShape()
        {
            return _shape;
        }
        public int GetTimer()
        {
            return _timer;
        }

        public int GetGoal()
        {
            return _goal;
        }
        public float GetSurfaceVelocity()
        {
            return _surfaceVelocity;
        }

        public float GetSpawnShapeTime()
        {
            return _spawnShapeTime;
        }

        public bool GetShapeIsCromo()
        {
            return _shapeIsCromo;
        }
    }
}
