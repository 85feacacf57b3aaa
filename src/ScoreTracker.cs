/*
 * Keeps the score as the sum of separately tracked parts and pushes the total to the on-screen
 * counter. Each Add method raises one part and recomputes; Lock freezes the shown total while the
 * parts keep accumulating.
 */
using UnityEngine;
using System;

public class ScoreTracker : MonoBehaviour
{
        public int _currentScore;
        public ScoreCounter _scoreCounter;
        public BattlefieldFilter filter;

        public float runningScore;
        public int mobKillScore;
        public int chestOpenScore;
        public int otherScore;
        public int multiScore;

        public int chainScore;
        
        private int lastScore;
        private bool locked;
        



        public int CurrentScore
        {
            get { return _currentScore; }
        }

         public void AddOtherScore(int scoreToAdd)
        {
            otherScore += scoreToAdd;
            UpdateScore();
        }


         public void AddMultiScore(int scoreToAdd)
         {
             multiScore += scoreToAdd;
             UpdateScore();
         }

        public void AddChainScore(int scoreToAdd)
        {
            chainScore += scoreToAdd;
            UpdateScore();
        }

        public void AddMobScore(int scoreToAdd)
         {
             mobKillScore += scoreToAdd;
             UpdateScore();
         }

        public void AddChestScore(int scoreToAdd)
        {
            chestOpenScore += scoreToAdd;
            UpdateScore();
        }

        public void UpdateScore()
        {
            // While locked, the total and display stay put, though the Add methods still raise the
            // parts.
            if (locked) return;

            // runningScore is a float, so the sum is rounded by Convert.ToInt32: 10.6 plus 5 gives
            // 16.
            _currentScore = Convert.ToInt32(runningScore + otherScore + mobKillScore + chestOpenScore +
                             multiScore + chainScore);
            
            _scoreCounter.UpdateScore(_currentScore);

            // The counter pulses only when the total changed since the last update.
            if (lastScore != _currentScore)
            {
                _scoreCounter.Pop();

            }
            lastScore = _currentScore;
        }

        //called by battle to get real score
        public void UpdateScoreRun()
        {

             // Unlike UpdateScore, this ignores the lock and never pulses.
             _currentScore = Convert.ToInt32(runningScore + otherScore + mobKillScore + chestOpenScore +
                                       multiScore + chainScore);
        
            
            _scoreCounter.UpdateScore(_currentScore);


            lastScore = _currentScore;
        }

        public void ScoreMultiAttack(int attacksHandledThisCombo)
        {
            // Two attacks in a combo score 25, three score 50, and any other count, including one
            // or more than three, also scores 50, each passed through the score filter.
            if (attacksHandledThisCombo == 2)
            {
                AddMultiScore(filter.Score(25));
            }
            else if (attacksHandledThisCombo == 3)
            {
                AddMultiScore(filter.Score(50));
            }
            else
            {
                AddMultiScore(filter.Score(50));
            }
        }

    internal void Lock()
    {
        locked = true;
    }
}
