/*
 * Base slot a unit stands at. It stores the position entry given to SetData and exposes it
 * read-only as con.
 */
namespace battle
{
	public class PositionController : UnityEngine.MonoBehaviour
	{

		protected drataVio.models.Constants.UnitPosition _position;

		public drataVio.models.Constants.UnitPosition con{
			get { return _position; }
		}

		public virtual void SetData(drataVio.models.Constants.UnitPosition position)
		{
			_position = position;
		}
	}
}
