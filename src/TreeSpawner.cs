/*
 * Scatters scenery on both sides of the object's local z axis when it starts: pairs of trees and
 * stones, and at most one house per side. Start first builds a grid of ROW*COL slot positions for
 * each side, with the left side mirroring the right across z = 0. Spawn then instantiates each
 * prefab as a child at a random free slot and removes that slot, so no two objects share a slot on
 * one side.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeSpawner : MonoBehaviour {
    public Transform treePrefab;
    public Transform stonePrefab;
    public Transform housePrefab;
    /// <summary>
    /// A chance out of 10000, rolled separately for each side in Start.
    /// </summary>
    public int houseProb=100;

    int _count;

    Transform _trans;
    Vector2 _xOffset = new Vector2(-7, 7);
    Vector2 _yOffset = new Vector2(13, 80);

    List<Vector3> _rightPositionTable = new List<Vector3>();
    List<Vector3> _leftPositionTable = new List<Vector3>();

    public int ROW = 4;
    public int COL = 4;

    public int minXSpan =5;
    public int minYSpan = 5;

    public int minTreeCount = 8;
    public int maxTreeCount = 25;

    public int minStoneCount = 1;
    public int maxStoneCount = 1;


    void Start() {
        int slotCount = ROW * COL;
        for (int i = 0; i < slotCount; ++i) {
            // Slot i sits in row i/COL and column i%COL: x steps by 14/ROW from -7, and z steps by
            // 50/COL from 13. With 4x4, slot 5 lands at x -3.5, z 25.5.
            float x = _xOffset.x + (14f / ROW) *(i/COL);
            float y = _yOffset.x + (50f/ COL) * (i % COL);
            _rightPositionTable.Add(new Vector3(x, 0.65f, y));
            _leftPositionTable.Add(new Vector3(x, 0.65f,-y));
        }
        // Random.Range with ints excludes the max, so treeCount is 8..24 with defaults; each pair only
        // spawns on a coin flip.
        int treeCount = Random.Range(minTreeCount, maxTreeCount);

        GameObject[] arr = new GameObject[treeCount*2];
        for (int i=0; i< treeCount; ++i) {
            if (Random.Range(0, 2)==1) {
                arr[i*2] = Spawn(true,treePrefab, 0.65f);
                arr[i*2+1] = Spawn(false, treePrefab, 0.65f);
            }
            
        }

        // With min and max both 1, integer Range returns 1, so one stone pair is tried on a coin
        // flip.
        int stoneCount = Random.Range(minStoneCount, maxStoneCount);
        for (int i = 0; i < stoneCount; ++i) {
            if (Random.Range(0, 2) == 1) {
                Spawn(true,stonePrefab,0);
                Spawn(false,stonePrefab,0);
            }
        }



        if (housePrefab != null) {
            // Range(0, 10000) yields 0..9999, so <= houseProb succeeds with probability
            // (houseProb+1)/10000: 101 in 10000 for the default 100.
            if (Random.Range(0, 10000) <= houseProb) {
                Spawn(true, housePrefab, 0);
            }

            if (Random.Range(0, 10000) <= houseProb) {
                Spawn(false, housePrefab, 0);
            }
        }
    }

	
	void Update () {
		
	}

    private GameObject Spawn(bool isRight ,Transform prefab,float y) {
        Vector3 pos = isRight? RandomRightPosition(y) : RandomLeftPosition(y);
        // A side whose ROW*COL slots are all taken gets no more objects.
        if ((isRight ? _rightPositionTable.Count : _leftPositionTable.Count) == 0) {
            return null;
        }
        Transform c = Instantiate(prefab) as Transform;
        c.parent = transform;

        // The slot is picked uniformly from those left. The height comes from the argument, so
        // trees sit at 0.65 and stones and houses at 0.
        int index = Random.Range(0, isRight ? _rightPositionTable.Count : _leftPositionTable.Count);
        Vector3 slot = isRight ? _rightPositionTable[index] : _leftPositionTable[index];

        c.localPosition = new Vector3(slot.x, y, slot.z);


        if (isRight) {
            // Removing the used slot keeps later objects on this side from landing on the same
            // spot.
            _rightPositionTable.RemoveAt(index);
        } else {
            _leftPositionTable.RemoveAt(index);
        }

        return c.gameObject;
    }


    private Vector3 RandomRightPosition(float y) {
        float x = Random.Range(_xOffset.x, _xOffset.y);
        float z = Random.Range(_yOffset.x , _yOffset.y);
        return new Vector3(x, y, z);
    }

    private Vector3 RandomLeftPosition(float y) {
        float x = Random.Range(_xOffset.x, _xOffset.y);
        float z = Random.Range(-_yOffset.y, -_yOffset.x);
        return new Vector3(x, y, z);
    }
}
