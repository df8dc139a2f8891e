/*
 * Checks the board rules on Stages built from lettered rows, with no window. A swap is set up by
 * naming the picked and the target cell, and it plays out through calls to Update, often repeated
 * until nothing moves or stays empty. Boards start from NoMove, which has no line and no move, and
 * With changes single cells, so each test adds only the cells its case needs.
 */
using System.Linq;
using System.Windows.Forms;
using Bejeweled;
using Xunit;
using static Bejeweled.Tests.Boards;

namespace Bejeweled.Tests
{
    public class StageTests
    {
        [Fact]
        public void SwapThatMakesALineIsTakenScoredAndRefilled()
        {
            // Row 7 reads GGRGPAVG; swapping (2, 7) with (3, 7) lines up greens at x 0 to 2, so
            // one more Update clears those three cells for 10 points.
            Stage stage = Build(GameType.normal, With(With(With(NoMove, 1, 7, 'G'), 2, 7, 'R'), 3, 7, 'G'));

            Swap(stage, 2, 7, 3, 7);
            Assert.Equal(JewelType.green, stage.jewels[2, 7].type);
            stage.Update();
            Assert.Equal(3, Count(stage, j => j.type == JewelType.empty));
            Assert.Equal(10, stage.m_points);

            // Runs the refill until no cell is empty and no gem moves, up to 3000 frames.
            for (int i = 0; i < 3000 && Unsettled(stage); i++)
                stage.Update();
            Assert.Equal(0, Count(stage, j => j.type == JewelType.empty || j.animationState.jewelState == JewelState.go));
        }

        [Fact]
        public void SwapThatMakesNoLineIsRefusedAndTheBoardStays()
        {
            Stage stage = Build(GameType.normal, NoMove);
            stage.gameState = GameState.play;

            // On NoMove no swap makes a line, so swapping (0, 0) with (1, 0) is refused; 20 frames
            // later both gems are back in place and nothing has scored.
            Swap(stage, 0, 0, 1, 0);
            for (int i = 0; i < 20; i++) stage.Update();

            Assert.True(stage.m_incorect_move);
            Assert.Equal(JewelType.green, stage.jewels[0, 0].type);
            Assert.Equal(JewelType.red, stage.jewels[1, 0].type);
            Assert.Equal(0, stage.m_points);
        }

        [Theory]
        [InlineData("GGRGPAVG", BonusType.special, JewelType.green)]
        [InlineData("GGRGGAVG", BonusType.bomb, JewelType.bonus)]
        public void FourInALineLeaveASpecialAndFiveABomb(string lastRow, BonusType bonus, JewelType type)
        {
            // Column 2 gets a green at row 6. Swapping it down into row 7 gives four greens at x 0
            // to 3 in the first case and five at x 0 to 4 in the second. Four leave a green
            // special and five leave a bomb of type bonus, both at the swapped cell (2, 7).
            string[] rows = With(NoMove, 2, 6, 'G');
            rows[7] = lastRow;
            Stage stage = Build(GameType.normal, rows);

            Swap(stage, 2, 6, 2, 7);
            stage.Update();

            BonusJ left = Assert.IsType<BonusJ>(stage.jewels[2, 7]);
            Assert.Equal(bonus, left.bonusType);
            Assert.Equal(type, left.type);
        }

        [Fact]
        public void NewBoardDealsEveryColour()
        {
            var types = new System.Collections.Generic.HashSet<JewelType>();
            // Three deals pooled must cover all seven colours.
            for (int i = 0; i < 3; i++)
                foreach (Jewel j in new Stage().jewels)
                    types.Add(j.type);

            Assert.Equal(7, types.Count);
        }

        [Theory]
        [InlineData(GameType.normal, 5)]
        [InlineData(GameType.time, 10)]
        public void SwappedBombErasesThePlainGemsOfItsColour(GameType type, int each)
        {
            // The bomb at (3, 3) is swapped with the green at (4, 3). Afterwards no green and no
            // bomb remains. The count of greens taken before the swap, plus the bomb, scores 5
            // each in classic play and 10 in timed play, and the popups add up to the same total.
            Stage stage = Build(type, With(NoMove, 3, 3, 'B'));
            int greens = Count(stage, j => j.type == JewelType.green);

            Swap(stage, 3, 3, 4, 3);
            stage.Update();

            Assert.Equal(0, Count(stage, j => j.type == JewelType.green || j.type == JewelType.bonus));
            Assert.Equal((greens + 1) * each, stage.m_points);
            Assert.Equal(stage.m_points, stage.m_list_points.Sum(p => int.Parse(p.points)));
        }

        [Fact]
        public void EndOfMovesCheckThroughTwoSpecialsCountsNothing()
        {
            // Swapping (0, 2) with (1, 2) would line up two green specials and a green gem.
            Stage stage = Build(GameType.normal, With(NoMove, 0, 1, 'G'));
            foreach (int x in new[] { 0, 1 })
            {
                stage.jewels[x, 2 * x] = new BonusJ { type = JewelType.green, bonusType = BonusType.special };
                stage.jewels[x, 2 * x].SetCoords(x, 2 * x);
            }

            // One Update runs the end-of-moves check: it must find the move through the specials
            // without ending the game, scoring or starting an explosion.
            stage.Update();

            Assert.Equal(GameState.play, stage.gameState);
            Assert.Equal(0, stage.m_points);
            Assert.Empty(stage.m_explosion_list);
        }

        [Fact]
        public void NoMoveLeftEndsAClassicGameAndLevelsUpATimedOne()
        {
            Stage classic = Build(GameType.normal, NoMove);
            classic.Update();
            Assert.Equal(GameState.end_gamen, classic.gameState);

            // Level-up sets the interval of the static Form1.timer, so the test supplies one
            // because there is no window here.
            Form1.timer = new Timer { Interval = 1000 };
            Stage timed = Build(GameType.time, NoMove);
            // With no move, one Update ends a classic game, while a timed game moves to level 2.
            // The time is reset from 40 to 150, the timer is set to 800 ms and all 64 gems start
            // moving; play resumes once they have settled.
            timed.m_czasGry = 40;
            timed.Update();
            Assert.Equal(GameState.next_level, timed.gameState);
            Assert.Equal(2, timed.m_level_number);
            Assert.Equal(150, timed.m_czasGry);
            Assert.Equal(800, Form1.timer.Interval);
            Assert.Equal(64, Count(timed, j => j.animationState.jewelState == JewelState.go));

            for (int i = 0; i < 3000 && timed.gameState == GameState.next_level; i++)
                timed.Update();
            Assert.Equal(GameState.play, timed.gameState);
        }

        [Fact]
        public void BonusAtItsThresholdClearsCellsAndRaisesTheRatio()
        {
            Stage stage = Build(GameType.normal, NoMove);
            // Bonus fires at 800 bonus points but not at 799. It empties between 1 and 8 cells,
            // raises m_bonusRatio to 1, zeroes the bonus points and adds 40 points. At ratio 1,
            // even 1199 is not enough.
            stage.m_bpoints = 799;
            Assert.False(stage.Bonus());

            stage.m_bpoints = 800;
            Assert.True(stage.Bonus());
            Assert.InRange(Count(stage, j => j.type == JewelType.empty), 1, 8);
            Assert.Equal(1, stage.m_bonusRatio);
            Assert.Equal(0, stage.m_bpoints);
            Assert.Equal(40, stage.m_points);

            stage.m_bpoints = 1199;
            Assert.False(stage.Bonus());
        }
    }
}
