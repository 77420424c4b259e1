/*
 * CreateCity builds a grid of _matrix_X by _matrix_Z block instances placed _blockSize apart under
 * a new "City" object. Park blocks take the central cells and city blocks fill the rest. Finally,
 * one EndColliders instance is added, scaled to the grid dimensions.
 */
using UnityEngine;

/**
 * Generate a general map with procedural map algorythms.
 * */
public class CityGenerator : MonoBehaviour {
    [SerializeField]
    private int _matrix_X;
    [SerializeField]
    private int _matrix_Z;    
    [SerializeField]
    private int _blockSize;
    [SerializeField]
    private GameObject _cityBlock;
    [SerializeField]
    private GameObject _parkBlock;   
    [SerializeField]
    private GameObject EndColliders;

    private GameObject _city;

    public void CreateCity()
    {
        _city = new GameObject();
        _city.name = "City";
        for (int i = 0; i < _matrix_X; i++)
        {
            for (int j = 0; j < _matrix_Z; j++)
            {
                GameObject block;
                // The integer is compared with a float. With _matrix_X of 6, columns 3 and 2
                // match. With an odd count such as 5, 2.5 and 1.5 never equal an integer, so that
                // axis gets no park.
                if (i == _matrix_X * 0.5f || i == (_matrix_X * 0.5f) - 1)
                {
                    if (j == _matrix_Z * 0.5f || j == (_matrix_Z * 0.5f) - 1)
                    {
                        block = Instantiate(_parkBlock, new Vector3(i * _blockSize, 0, j * _blockSize), Quaternion.identity);
                    }
                    else
                    {
                        block = Instantiate(_cityBlock, new Vector3(i * _blockSize, 0, j * _blockSize), Quaternion.identity);
                    }
                }
                else
                {
                    block = Instantiate(_cityBlock, new Vector3(i * _blockSize, 0, j * _blockSize), Quaternion.identity);
                }
                block.transform.parent = _city.transform;
            }

        }
        GameObject endColliders = Instantiate(EndColliders);
        // The scale uses block counts rather than counts times _blockSize.
        endColliders.transform.localScale = new Vector3(_matrix_X, 1, _matrix_Z);
        endColliders.transform.parent = _city.transform;
    }
}
