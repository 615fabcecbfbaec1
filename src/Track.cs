/*
 * Builds a track ahead of the player. While the last placed block is within 100 units, Spawn
 * instantiates another prefab at an attach point on the previous block's first child, so blocks
 * chain end to end. Picks alternate between a stretch using prefabs 0 to 3 and a stretch using
 * prefabs from 4 up. Every 100 blocks the shared material takes a random color.
 */
using UnityEngine;

public class Track : MonoBehaviour {

    public static Track Instance;

    public GameObject[] _blocks;
    public int _randomRange;
    public GameObject _cloneBlock;
    int _blocksSinceColorChange;

    public GameObject _player;

    public Color[] _blockColors;
    public Material _blockMaterial;
    int _startingColor;
    int _attachPoint;

    public int _R;
    int _rareRoll = 3;

    public int _maxStartingBlockValue;
    public int _maxSmallBlockValue;
    public int _J;

    // Use this for initialization

    void Start()
    {
        _maxStartingBlockValue = 100;
        _startingColor = Random.Range(0, _blockColors.Length);
        _blockMaterial.color = _blockColors[_startingColor];
    }

    void Update()
    {
        if (Vector3.Distance(_player.transform.position, _cloneBlock.transform.position) < 100)
        {
            Spawn();
        }
        else
        {
            return;
        }
    }

    void LateUpdate()
    {
        ChangingColor();
    }

    void Spawn()
    {
        // At the start of a cycle the second stretch is set to end 0 to 99 blocks past the first
        // stretch's limit.
        if (_J == 0)
        {
            _maxSmallBlockValue = Random.Range(_maxStartingBlockValue, _maxStartingBlockValue + 100);
        }

        _blocksSinceColorChange++;
        _J++;

        if (_J < _maxStartingBlockValue)
        {
            int roll = Random.Range(0, 5);
            // roll is 0 to 4, so the wider range is chosen about one time in five.
            if (roll == _rareRoll)
            {
                _randomRange = Random.Range(0, 4);
            }
            else
            {
                _randomRange = Random.Range(0, 2);
            }


        }
        else if (_J < _maxSmallBlockValue)
        {
            int roll = Random.Range(0, 5);
            if (roll == _rareRoll)
            {
                _randomRange = Random.Range(4, _blocks.Length);
            }
            else
            {
                // Ordinary picks leave out the last two prefabs. With 8 prefabs, ordinary picks
                // give 4 or 5 and rare picks give 4 to 7.
                _randomRange = Random.Range(4, _blocks.Length-2);
            }
        }
        else
        {
            // This call keeps the previous _randomRange, so that block repeats. The next call
            // starts a new cycle with a first stretch of 0 to 99 blocks.
            _J = 0;
            _maxStartingBlockValue = Random.Range(0, 100);
        }
        // Prefabs 2 to 7 attach at child 0 when even and child 1 when odd, and prefabs 0 and 1 use
        // their own index. For example, prefab 5 and prefab 1 both attach at child 1.
        if (_randomRange == 2)
        {
            _attachPoint = 0;
        }
        else if (_randomRange == 3)
        {
            _attachPoint = 1;
        }
        else if (_randomRange == 4)
        {
            _attachPoint = 0;
        }
        else if (_randomRange == 5)
        {
            _attachPoint = 1;
        }
        else if(_randomRange == 6)
        {
            _attachPoint = 0;
        }
        else if (_randomRange == 7)
        {
            _attachPoint = 1;
        }
        else
        {
            _attachPoint = _randomRange;
        }
        // The new block replaces _cloneBlock, so the next spawn and the distance check both
        // measure from it.
        _cloneBlock = Instantiate(_blocks[_randomRange], _cloneBlock.transform.GetChild(0).transform.GetChild(_attachPoint).transform.position, Quaternion.identity);
    }

    void ChangingColor()
    {
        if (_blocksSinceColorChange >=100)
        {
            _R = Random.Range(0, _blockColors.Length);
            _blockMaterial.color = _blockColors[_R];
            _blocksSinceColorChange = 0;
        }
    }
}
