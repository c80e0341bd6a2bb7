/*
 * Computes item prices and coin values from the shared gameData and gameConfig state, and writes
 * some intermediate results back into gameData. RandomBoxCostRenewalReachStageRe recomputes the
 * per-step increment randomBoxMulit and stores it. RandomBoxCostRenewal then adds that stored
 * increment once to the base cost, so it relies on that value having been written first.
 * coinPurchaseGetValueRenewal searches upward from cached ball levels, stores the levels it finds,
 * and prices the upgrade span between them.
 */
using System;
using UnityEngine;
using Util;

public class Caculator
{
    public class ItemCost
    {
        public static ulong RandomBoxCostRenewalReachStageRe()
        {
            float random_box_cost = 0;

            // The increment spreads the gap between float_shopGetCoinValueByDia and the base cost
            // over ranItemDivideNum steps. For example, 1000 and 100 with 10 steps give 90, and an
            // accumulation of 3 then costs 100 + 3 × 90 = 370.
            gameData.coinDt.randomBoxMulit = (gameData.coinDt.float_shopGetCoinValueByDia - gameData.coinDt.float_randomBoxCost) / gameConfig.cost.ranItemDivideNum;

			random_box_cost = gameData.coinDt.float_randomBoxCost + (gameData.coinDt.randomBoxAccumNum) * (gameData.coinDt.randomBoxMulit);

			// An infinite sum is clamped to float.MaxValue before the integer cast.
			if (random_box_cost == float.PositiveInfinity) {
                random_box_cost = float.MaxValue;
			}

			return (UInt64)(random_box_cost);
        }

		public static UInt64 RandomBoxCostRenewal() {
			float random_box_cost = 0;

			// Once the accumulation reaches ranItemDivideNum, the base cost is returned without
			// adding the increment.
			if (gameData.coinDt.randomBoxAccumNum >= gameConfig.cost.ranItemDivideNum)
				return (UInt64)(gameData.coinDt.float_randomBoxCost);

			random_box_cost = gameData.coinDt.float_randomBoxCost + gameData.coinDt.randomBoxMulit;

			if (random_box_cost == float.PositiveInfinity) {
				random_box_cost = float.MaxValue;
			}

			return (UInt64)(random_box_cost);
		}

        public static UInt64 RandomBoxCostRenewalFirst()
        {
            float random_box_cost = 0;

            // The starting cost is one step's share of the coin value, for example 1000 / 10 =
            // 100.
            random_box_cost = gameData.coinDt.float_shopGetCoinValueByDia / gameConfig.cost.ranItemDivideNum;

            return (UInt64)(random_box_cost);
        }

        public static UInt64 coinPurchaseGetValueRenewal()
        {
            double value;
            float blockHp = 0;
            float preBlockHp = 0;

            // On a stage that is a multiple of StageBossUnit, the two stages before it are used.
            // With a unit of 5, stage 10 uses the HP of stages 9 and 8.
            if (gameData.userData.reachStage % gameConfig.stage.StageBossUnit == 0)
            {
                blockHp = B2_Block.ResizeBlockHp(gameData.userData.reachStage - 1);
                preBlockHp = B2_Block.ResizeBlockHp(gameData.userData.reachStage - 2);
            }
            else
            {
                //  마지막 스테이지가 몇 번째인가를 판단해서 를 저장해주자.
                blockHp = B2_Block.ResizeBlockHp(gameData.userData.reachStage);

                // The previous stage is skipped when it is a boss multiple. With a unit of 5,
                // stage 11 compares against stage 9, not stage 10.
                if (gameData.userData.reachStage == 1 || (gameData.userData.reachStage - 1) % gameConfig.stage.StageBossUnit != 0)
                {
                    preBlockHp = B2_Block.ResizeBlockHp(gameData.userData.reachStage - 1);
                }
                else
                {
                    preBlockHp = B2_Block.ResizeBlockHp(gameData.userData.reachStage - 2);
                }
            }

            int minChackNum = gameData.coinDt.optimumBallLevelGetCoin;
            int prePerTouchBallLv = gameData.coinDt.preOptimumBallLevelGetCoin;

            // Both searches only count upward from the stored levels, so a stored level never
            // decreases.
            while (true)
            {
                if (BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main, minChackNum) >= blockHp)
                    break;

                minChackNum++;
            }

            while (true)
            {
                if (BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main, prePerTouchBallLv) >= preBlockHp)
                    break;

                prePerTouchBallLv++;
            }

            // The floors of 21 and 16 are applied before storing, so they persist into the next
            // call's starting point.
            if (minChackNum < 21)
                minChackNum = 21;

            if (prePerTouchBallLv < 16)
                prePerTouchBallLv = 16;

            gameData.coinDt.optimumBallLevelGetCoin = minChackNum;
            gameData.coinDt.preOptimumBallLevelGetCoin = prePerTouchBallLv;

            double cost = 0;
            double preCost = 0;

            // Sums the reinforce cost of levels 1 to minChackNum−1. preCost snapshots the sum of
            // the levels below prePerTouchBallLv, and stays 0 if that level is never reached.
            for (int i = 1; i < minChackNum; i++)
            {
                if (i == prePerTouchBallLv)
                {
                    preCost = cost;
                }

                cost += UI_Shop.ResizeBallReinforceCost(i);
            }

            // The result is twice the cost of levels prePerTouchBallLv to minChackNum−1. For
            // example, levels 21 and 16 give 2 × the cost of levels 16 through 20.
            value = (cost - preCost) * 2;

            if (value == float.PositiveInfinity)
                value = float.MaxValue;

            return (UInt64)(value);
        }
    }
}
