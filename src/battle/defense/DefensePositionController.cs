/*
 * Defense slot that sets its position constants through the base class and keeps a reference to
 * its defense controller.
 */
using drataVio.models;

namespace battle.defense
{
    public class DefensePositionController : PositionController
    {
        private BattleDefenseController _controller;

        public void SetData(BattleDefenseController controller, Constants.UnitPosition position)
        {
            base.SetData(position);
            _controller = controller;
        }
    }
}
