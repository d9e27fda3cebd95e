/*
 * Scores a quiz: StaticList.Alpha per correct response, plus StaticList.Beta for each correct
 * response beyond 20 × average when average is positive, and the bonus is never negative.
 */
using DalroTia.Models;
using DalroTia.Services;
using System;
using Xamarin.Essentials;

namespace DalroTia.Utils
{
    public static class CalculationsServices
    {
		public static double CalculateCreditQcm(double correctresponses, double average)
		{
			var BonusPoints = 0.0;
			var creditresponses = correctresponses * StaticList.Alpha;
			var averagepoints = average * 20;
			if(averagepoints > 0)
			{
				BonusPoints = Math.Max((correctresponses - averagepoints) * StaticList.Beta, 0);
			}			
			return creditresponses+BonusPoints;
		}
    }
}
