/*
 * After MoveObjectTowards sets a flag, Update steps one object toward another every frame.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour
{
    public MoveParams param;

    #region Move specific object toward

    private bool shouldMove;

    /// Menggerakkan objek ke posisi yang diindikasikan
    public void MoveObjectTowards()
    {
       shouldMove = true;
    }

    private void Update()
    {
        if (!shouldMove) return;
        // moveSpeed is a per-frame step, not scaled by time; 0.1 moves at most 0.1 units per frame
        // and lands exactly on the target.
        param.objectToMove.transform.position = Vector3.MoveTowards(param.objectToMove.transform.position, param.objectToMoveTowards.transform.position, param.moveSpeed);
    }
    #endregion

    #region DataStructure
    ///Parameter yang digunakan untuk melakukan MoveObjectTowards()
    [System.Serializable]
    public struct MoveParams
    {
        public GameObject objectToMove;
        public GameObject objectToMoveTowards;
        public float moveSpeed;
    }
    #endregion
}
