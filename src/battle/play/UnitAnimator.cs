/*
 * Holds a shadow object, a target unit set through SetTarget, and a System.Random built from the
 * current user's ID when Seed is called.
 */
using System;
using drataVio.models;
using UnityEngine;

namespace battle.play
{
    public class UnitAnimator : MonoBehaviour
    {
        public GameObject shadowBlob;

        private UnitController _target;


        private System.Random _random;

        private bool _animationSound;
        public void Seed(int seed)
        {
            _random = new System.Random(Models.user.userID);
        }

        public void SetTarget(UnitController target)
        {
            _target = target;
        }
    }
}
