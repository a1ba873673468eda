using UnityEngine;

namespace Assets.Scripts.Games.PaintThePony.Fielding
{
    /// <summary>
    /// Creates the faces field of a PaintThePony round around a centre point.
    /// </summary>
    public interface IFieldProvider
    {
        FacesField InstantiateNewField(int rowNumber, int columnNumber, Vector3 centerPosition);
    }
}
