/*
 * On Awake, each CharInfo advances a static counter that cycles 1, 2, 3, 1 and fills its private
 * list with the placement set for that value: seven records for sets 1 and 2, six for set 3.
 * Callers then take records out one at a time, either at random or front first. Every draw removes
 * the record, so it is not returned again until AddInfo puts it back or ResetCharInfo rebuilds the
 * list. Because the counter is static, all instances share it, and each new instance gets the next
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharInfo : MonoBehaviour
{
    /// <summary>
    /// Read-only value bundling one placement: where it appears, where it moves to, its scale, a
    /// z-order and Euler rotation angles.
    /// </summary>
    public struct Info
    {
        private Vector3 _spawnPos;
        private Vector3 _moveToPos;
        private Vector3 _scale;
        private int _zOrder;
        private Vector3 _rotation;

        public Info(Vector3 spawnPos, Vector3 moveToPos, Vector3 scale, int zOrder, Vector3 rotation)
        {
            _spawnPos = spawnPos;
            _moveToPos = moveToPos;
            _scale = scale;
            _zOrder = zOrder;
            _rotation = rotation;
        }

        public Vector3 GetSpawnPosition()
        {
            return _spawnPos;
        }

        public Vector3 GetMoveToPos()
        {
            return _moveToPos;
        }

        public Vector3 GetScale()
        {
            return _scale;
        }

        public int GetZOrder()
        {
            return _zOrder;
        }

        public Vector3 GetRotation()
        {
            return _rotation;
        }
    }

    private List<Info> infoList = new List<Info>();
    /// <summary>
    /// Starts at 0, so the first Awake moves it to 1. If it is set outside 0..3 from elsewhere, no
    /// branch of populateList matches and the list stays empty.
    /// </summary>
    static public int charInfoIndex = 0;

    private void Awake()
    {
        // The index must advance before populating so that this instance reads the new set.
        // Example: a counter of 3 becomes 1, and set 1 is loaded.
        UpdateCharInfoIndex();

        populateList();
    }

    void Start()
    {
    }

    /// <summary>
    /// Only appends and never clears, so ResetCharInfo must clear the list first to avoid
    /// duplicates.
    /// </summary>
    private void populateList()
    {
        if(charInfoIndex == 1)
        {
            Info info = new Info(new Vector3(1651f, 117f, 0f), new Vector3(1274f, 150f, 0f), new Vector3(70f, 70f, 1f), -2, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(1548f, 126f, 0f), new Vector3(1803f, 126f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1325f, -386f, 0f), new Vector3(1005f, 103f, 0f), new Vector3(70f, 70f, 1f), -2, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(-56f, 266f, 0f), new Vector3(156f, 520f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(825f, -243f, 0f), new Vector3(707f, 67f, 0f), new Vector3(60f, 60f, 1f), -4, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(226f, 103f, 0f), new Vector3(455f, 369f, 0f), new Vector3(50f, 50f, 1f), -6, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1583f, 202f, 0f), new Vector3(1336f, 446f, 0f), new Vector3(50f, 50f, 1f), -6, Vector3.zero);
            infoList.Add(info);
        }
        else if (charInfoIndex == 2)
        {
            Info info = new Info(new Vector3(1651f, 117f, 0f), new Vector3(1388f, 100f, 0f), new Vector3(70f, 70f, 1f), -2, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(1548f, 126f, 0f), new Vector3(1796f, 126f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1325f, -386f, 0f), new Vector3(1131f, 44f, 0f), new Vector3(70f, 70f, 1f), -2, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(7f, 600f, 0f), new Vector3(236f, 540f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(-180f, 0f, -130));
            infoList.Add(info);
            info = new Info(new Vector3(825f, -243f, 0f), new Vector3(707f, 109f, 0f), new Vector3(60f, 60f, 1f), -4, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(703f, -99f, 0f), new Vector3(703f, 256f, 0f), new Vector3(50f, 50f, 1f), -6, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1201f, 1485f, 0f), new Vector3(1076f, 1018f, 0f), new Vector3(60f, 60f, 1f), -2, new Vector3(0f, 180f, 190f));
            infoList.Add(info);
        }
        else if (charInfoIndex == 3)
        {
            Info info = new Info(new Vector3(2036f, 126f, 0f), new Vector3(1600f, 150f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(0f, 0f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1274f, -316f, 0f), new Vector3(1155f, 100f, 0f), new Vector3(70f, 70f, 1f), -2, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(-150f, 567f, 0f), new Vector3(165f, 451f, 0f), new Vector3(70f, 70f, 1f), -2, new Vector3(-180f, 0f, -160f));
            infoList.Add(info);
            info = new Info(new Vector3(1043f, 106f, 0f), new Vector3(877f, 255f, 0f), new Vector3(60f, 60f, 1f), -4, Vector3.zero);
            infoList.Add(info);
            info = new Info(new Vector3(226f, -20f, 0f), new Vector3(477f, 315f, 0f), new Vector3(50f, 50f, 1f), -6, new Vector3(0f, -180f, 0f));
            infoList.Add(info);
            info = new Info(new Vector3(1145f, 1077f, 0f), new Vector3(1145f, 822f, 0f), new Vector3(50f, 50f, 1f), -6, new Vector3(0f, 0f, 190f));
            infoList.Add(info);
        }
    }

    private void UpdateCharInfoIndex()
    {
        if(charInfoIndex == 3)
        {
            charInfoIndex = 1;
        }
        else
        {
            charInfoIndex += 1;
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, giving 0..Count-1. With seven
    /// records, for example, the index is 0 to 6. On an empty list it yields 0 and the indexer
    /// throws.
    /// </summary>
    public Info GetInfo()
    {
        int randomIndex = Random.Range(0, infoList.Count);
        var info = infoList[randomIndex];
        infoList.RemoveAt(randomIndex);

        return info;
    }

    /// <summary>
    /// Always takes the front record, so successive calls walk the set in its listed order. It
    /// throws once the list is empty.
    /// </summary>
    public Info GetInfoForTutorial()
    {
        var info = infoList[0];
        infoList.RemoveAt(0);

        return info;
    }    

    /// <summary>
    /// Appends at the end, so a record returned this way comes last for GetInfoForTutorial.
    /// </summary>
    public void AddInfo(Info info)
    {
        infoList.Add(info);
    }

    /// <summary>
    /// Rebuilds the list from the current counter without advancing it, so the same set is restored
    /// in full.
    /// </summary>
    public void ResetCharInfo()
    {
        infoList.Clear();
        populateList();
    }
}
