namespace obroren
{
    #region Using

    using System;

    #endregion

    public static class ProcessorHelper
    {
        public static double CalculatePV(double numberOfPeriod, double interestRate, double payment, double futureValue,
                                      PaymentMode paymentMode, bool isCompoundInterest)
        {
            double fractionalPeriod = numberOfPeriod;
            double result = 0;
            // A missing (NaN) future value counts as 0.
            var tempFV = double.IsNaN(futureValue) ? 0 : futureValue;

            // Only the whole periods go through the annuity formula. The fractional rest is
            // applied afterwards as an extra discount, compound or simple depending on
            // isCompoundInterest.
            if (fractionalPeriod != Math.Floor(fractionalPeriod))
            {
                numberOfPeriod = Math.Floor(numberOfPeriod);
            }

            if (double.IsNaN(interestRate) || interestRate == 0)
            {
                result = -tempFV - numberOfPeriod * payment;
            }
            else
            {
                // In BEGIN mode each payment is one period earlier, so the payment stream is
                // scaled by (1 + i).
                var modebit = paymentMode == PaymentMode.Begin ? 1 : 0;
                var xpowMinusN = Math.Pow(1 + interestRate, -numberOfPeriod);
                var xpowN = Math.Pow(1 + interestRate, numberOfPeriod);
                
                result = -xpowMinusN * (tempFV + (-1 + xpowN) * payment * (1 + interestRate * modebit) / interestRate);
            }


            if (fractionalPeriod != Math.Floor(fractionalPeriod))
            {
                if (isCompoundInterest)
                {
                    result /= Math.Pow(1 + interestRate, fractionalPeriod - Math.Floor(fractionalPeriod));
                }
                else
                {
                    result /= (1 + interestRate * (fractionalPeriod - Math.Floor(fractionalPeriod)));
                }
            }

            return result;
        }

        public static double CalculateFV(double numberOfPeriod, double interestRate, double payment, double presentValue,
                                      PaymentMode paymentMode, bool isCompoundInterest)
        {
            // The odd fractional period is applied first as growth of the present value, compound
            // or simple. The remaining whole periods then go through the annuity formula.
            if (numberOfPeriod != Math.Floor(numberOfPeriod))
            {
                if (isCompoundInterest)
                {
                    presentValue *= Math.Pow(1 + interestRate, numberOfPeriod - Math.Floor(numberOfPeriod));
                }
                else
                {
                    presentValue *= (1 + interestRate * (numberOfPeriod - Math.Floor(numberOfPeriod)));
                }

                numberOfPeriod = Math.Floor(numberOfPeriod);
                
            }

            double result = 0;
            double tempPayment = double.IsNaN(payment) ? 0 : payment;

            if (double.IsNaN(interestRate) || interestRate == 0)
            {
                result = -(numberOfPeriod) * tempPayment - presentValue;
            }
            else
            {
                var modebit = paymentMode == PaymentMode.Begin ? 1 : 0;
                var xpowMinusN = Math.Pow(1 + interestRate, -numberOfPeriod);

                // Dividing by -(1+i)^-n is the same as compounding forward n periods. The sign
                // follows the cash-flow convention, where money paid out is negative.
                result = (presentValue + (1 + interestRate * modebit) * tempPayment *
                    ((1 - xpowMinusN) / interestRate)) / -xpowMinusN;
            }

            return result;
        }

        public static double CalculatePayment(double numberOfPeriod, double interestRate, double futureValue,
                                           double presentValue, PaymentMode paymentMode, bool isCompoundInterest)
        {
            // The fractional period is handled as in CalculateFV, so payment and future value stay
            // consistent for the same inputs.
            if (numberOfPeriod != Math.Floor(numberOfPeriod))
            {
                if (isCompoundInterest)
                {
                    presentValue *= Math.Pow(1 + interestRate, numberOfPeriod - Math.Floor(numberOfPeriod));
                }
                else
                {
                    presentValue *= (1 + interestRate * (numberOfPeriod - Math.Floor(numberOfPeriod)));
                }

                numberOfPeriod = Math.Floor(numberOfPeriod);
                
            }

            double result = 0;
            double tempPV = double.IsNaN(presentValue) ? 0 : presentValue;

            if (interestRate == 0)
            {
                // With no interest and no periods the payment stays 0 instead of dividing by zero.
                if (numberOfPeriod != 0)
                {
                    result = -(futureValue + (tempPV)) / numberOfPeriod;
                }
            }
            else
            {
                var modebit = paymentMode == PaymentMode.Begin ? 1 : 0;
                var alpha = Math.Pow(1 + interestRate, numberOfPeriod);

                result = -(interestRate * (futureValue + alpha * (tempPV))) / ((-1 + alpha) * (1 + interestRate * modebit));
            }

            return result;
        }

        public static double CalculateNP(double interestRate, double payment, double presentValue, double futureValue,
                                      PaymentMode paymentMode)
        {
            double result = 0;

            if (interestRate == 0 || double.IsNaN(interestRate))
            {
                if (payment != 0)
                {
                    result = -(futureValue + presentValue) / payment;
                }
            }
            else
            {
                var modebit = paymentMode == PaymentMode.Begin ? 1 : 0;
                var num = -(futureValue) * interestRate + payment + interestRate * payment * modebit;
                var den = payment + interestRate * presentValue + interestRate * payment * modebit;

                // Solves the annuity equation for n as log(num/den) / log(1 + i).
                result = Math.Log(num / den) / Math.Log(1 + interestRate);
            }

            // Rounds up unless the fractional part is under 0.005. For example, 29.004 becomes 29
            // and 29.3 becomes 30.
            if ((result - Math.Floor(result)) >= 0.005)
                result = Math.Ceiling(result);
            else
                result = Math.Floor(result);

            return result;
        }

        public static double CalculateInterestRate(double numberOfPeriod, double interestRate, double payment,
                                                double presentValue, double futureValue,
                                                PaymentMode paymentMode, bool isCompoundInterest)
        {
            // Finds the rate by bisection on FV(rate) - target FV. Three brackets are tried in
            // turn: (1e-9, 10), then (-1, -1e-9), then (10, 20). It throws only when none of them
            // converges within 200 halvings.
            var x = 1e-09;
            var x1 = 10.0;
            var maxTimesGuessess = 3;
            var iterationMax = 200;
            var x0 = x;
            for (int guessesTime = 0; guessesTime < maxTimesGuessess; guessesTime++)
            {
                for (int iteration = 0; iteration < iterationMax; iteration++)
                {
                    var fx = CalculateFV(numberOfPeriod, x, payment, presentValue, paymentMode, isCompoundInterest) - futureValue;
                    var fx1 = CalculateFV(numberOfPeriod, x1, payment, presentValue, paymentMode, isCompoundInterest) - futureValue;

                    var multplication = fx * fx1;

                    // With no sign change between the ends, the root lies below x. The upper end
                    // moves to x, and x restarts halfway from the last lower bound x0.
                    if (multplication > 0)
                    {
                        x1 = x;
                        x = x0;
                        x = ((x + x1) / 2.0);
                    }
                    else
                    {
                        var difference = (x1 - x) / 2.0;
                        // Stops when half the bracket width is under 1e-8 and returns the
                        // midpoint.
                        if (difference < Constants.TOLERANCE)
                        {
                            return ((x + x1) / 2.0);
                        }
                        else
                        {
                            x0 = x;
                            x = ((x + x1) / 2.0);
                        }
                    }
                }

                //We try again to find a value.
                if (guessesTime == 0)
                {
                    x = -1.0;
                    x1 = -.000000001;
                    x0 = x;
                }
                if (guessesTime == 1)
                {
                    x = 10;
                    x1 = 20;
                    x0 = x;
                }

            }

            throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "Not able to find IR");
        }
        public static void LinearRegression(CalculatorData data, out double xSlope, out double yIntercept, out double r)
        {
            /*
            algorithm described in http://en.wikipedia.org/wiki/Simple_linear_regression 

            equation of the slope line is
            
                y = a+bx

            where x = x values; y = y values, then 

            n = number of data pairs; 
            m is avg value of x;
            k is avg value of y.
            b = slope = sum[(xi-xMean)(yi-yMean)]/sum[(xi-xMean)^2]

            then:
            a = yintercept = k-b*m

            r is the coefficient of correlation.
            
            
            realize | yMean-a-b*xMean | should always be 0.             
            */
            int n = (int)data._stoRegisters[1];
            // Statistics registers hold the running totals: 1 n, 2 sum x, 3 sum x squared, 4 sum
            // y, 5 sum y squared, 6 sum x*y. The stacks hold the individual pairs.
            double sumX = data._stoRegisters[2];
            double sumX2 = data._stoRegisters[3];
            double sumY = data._stoRegisters[4];
            double sumY2 = data._stoRegisters[5];
            double sumXY = data._stoRegisters[6];
            double xMean = sumX / n;
            double yMean = sumY / n;
            double xSumDfSqr = 0;
            double ySumDfSqr = 0;
            double xyMultDfSum = 0;
            for (int i = 0; i < n; i++)
            {
                xSumDfSqr += (data._statXStack[i] - xMean) * (data._statXStack[i] - xMean);
                ySumDfSqr += (data._statYStack[i] - yMean) * (data._statYStack[i] - yMean);
                xyMultDfSum += (data._statXStack[i] - xMean) * (data._statYStack[i] - yMean);
            }
            // Slope and intercept use deviations from the stored pairs. r uses the register totals
            // instead, so both must describe the same data.
            xSlope = xyMultDfSum / xSumDfSqr;
            yIntercept = yMean - (xyMultDfSum / xSumDfSqr) * xMean;
            r = (n * sumXY - sumX * sumY) / Math.Sqrt((n * sumX2 - sumX * sumX) * (n * sumY2 - sumY * sumY));
        }


        public static double CalculateAmortization(double presentValue, double interestRate, double numberOfPeriod, double payment,
                                                PaymentMode paymentMode, CalculatorData data)
        {
            double interestPortion = 0;
            double principalPortion = 0;
            double accInterest = 0;
            double accPrincipalPortion = 0;
            double totalPeriods = numberOfPeriod;

            // Each amount is rounded to the display precision, as the calculator does, so totals
            // match the shown payment.
            payment = data.GetRoundedValue(payment);

            // In BEGIN mode the first payment is due at once. It goes fully to principal with no
            // interest, and one fewer period is left to loop over. n already counts this call's
            // payments, so the first payment is in this call only when n counts no others.
            if (paymentMode == PaymentMode.Begin && data.NumberOfPeriod == numberOfPeriod)
            {
                presentValue += payment;
                accPrincipalPortion += payment;
                totalPeriods--;
            }

            for (int i = 0; i < totalPeriods; i++)
            {
                // The interest gets the sign of the payment, so the principal portion is the
                // payment minus the interest, with the same sign convention.
                interestPortion = data.GetRoundedValue(Math.Abs(interestRate * presentValue) * (payment / Math.Abs(payment)));
                principalPortion = data.GetRoundedValue(payment - interestPortion);
                presentValue = data.GetRoundedValue(presentValue + principalPortion);
                accInterest += interestPortion;
                accPrincipalPortion += principalPortion;
            }

            data.Payment = payment;
            data.PresentValue = presentValue;
            // Principal is pushed first and interest second, which leaves the accumulated interest
            // in X. The result is returned through data; the return value is always 0.
            data.SetXRegister(accPrincipalPortion);
            data.SetXRegister(accInterest);

            return 0;
        }

        public static double CalculateNPV(double interestRate, CalculatorData data)
        {
            double npv = 0;
            var extraPeriods = 0;
            // Registers 1..NumberOfPeriod hold CF1..CFn, and _stoNRegisters holds how many times
            // each repeats. When there are 20 flows, the 20th is taken from FutureValue below.
            var rowCount = data.NumberOfPeriod;

            if (rowCount == 20)
            {
                rowCount--;
            }

            for (int i = 1; i <= rowCount; i++)
            {
                // Repeats push later flows back. For example, CF1 with N = 3 is discounted at
                // periods 1, 2 and 3, and CF2 then lands at period 4.
                int pow = extraPeriods + i;
                if (data._stoNRegisters[i] > 0)
                {
                    for (int j = 0; j < data._stoNRegisters[i]; j++)
                    {
                        npv += data._stoRegisters[i] / Math.Pow((1 + interestRate), (pow + j));
                    }
                    extraPeriods += Convert.ToInt32((data._stoNRegisters[i] - 1));
                }
                else
                {
                    npv += data._stoRegisters[i] / Math.Pow((1 + interestRate), pow);
                }

            }

            if (data.NumberOfPeriod == 20)
            {
                npv += data.FutureValue / Math.Pow(1 + interestRate, 20 + extraPeriods);
            }

            // CF0 in register 0 is at time zero, so it is added without discounting.
            return data._stoRegisters[0] + npv;
        }

        public static double CalculateIRR(CalculatorData data)
        {
            double x = data.InterestRate;
            var recursionCalcs = 0;

            if (data._stoRegisters.Length > Constants.MIN_NO_CASH_FLOW_PERIODS)
            {
                double sumOfValues = 0;

                double rowCount = data.NumberOfPeriod;//We calculate the size of the data
                if (rowCount == 20)
                    rowCount--;
                double freqValue = double.NaN;
                // This sum includes CF0 from index 0 and counts each repeat. A total of 0 returns
                // a rate of 0.
                for (int i = 0; i <= rowCount; i++)
                {
                    if (data._stoNRegisters[i] > 0)
                    {
                        for (int j = 0; j < data._stoNRegisters[i]; j++)
                            sumOfValues += data._stoRegisters[i];
                    }
                    else
                    {
                        sumOfValues += data._stoRegisters[i];
                    }
                    // freqValue is the first nonzero flow after CF0. It is used only for the
                    // starting guess when no rate is stored.
                    if (double.IsNaN(freqValue))
                        if (data._stoRegisters[i] != 0 && i != 0)
                            freqValue = data._stoRegisters[i];

                }
                if (data.NumberOfPeriod == 20)
                {
                    sumOfValues += data.FutureValue;
                }
                if (sumOfValues == 0)
                {
                    return 0;
                }

                if (data.InterestRate == 0)
                    x = -1 * (1 + freqValue / data._stoRegisters[0]);
                else
                    x = data.InterestRate;



                var npv = CalculateNPV(x, data);

                // Newton iteration on NPV. It stops when |NPV| is at most 1e-8 and throws after
                // 300 steps.
                while (Math.Abs(npv) > Constants.TOLERANCE && recursionCalcs < Constants.MAX_ITERATIONS)
                {
                    
                    recursionCalcs++;
                    x -= npv / IRRDerivativeSum(x, data);
                    npv = CalculateNPV(x, data);
                }
            }

            if (recursionCalcs >= Constants.MAX_ITERATIONS)
            {
                throw new CalculationException(ExceptionType.IRR_NOT_FOUND, "IRR not found");
            }

            return x;
        }

        /// <summary>
        /// The period index t must follow exactly the same repeat shifting as CalculateNPV, so the
        /// two stay in step. Each flow is weighted by t, and the sum is negated.
        /// </summary>
        private static double IRRDerivativeSum(double estimatedReturnRate, CalculatorData data)
        {
            double result = 0;
            var extraPeriods = 0;
            var rowCount = data.NumberOfPeriod;

            if (rowCount == 20)
            {
                rowCount--;
            }
            for (int i = 1; i <= rowCount; i++)
            {
                int t = extraPeriods + i;
                if (data._stoNRegisters[i] > 0)
                {
                    for (int j = 0; j < data._stoNRegisters[i]; j++)
                    {
                        result += data._stoRegisters[i] * (t + j) / Math.Pow(1 + estimatedReturnRate, t + j);
                    }
                    extraPeriods += Convert.ToInt32((data._stoNRegisters[i] - 1));
                }
                else
                {
                    result += data._stoRegisters[i] * t / Math.Pow(1 + estimatedReturnRate, t);
                }
            }
            if (data.NumberOfPeriod == 20)
            {
                result += data.FutureValue * (20 + extraPeriods) / Math.Pow(1 + estimatedReturnRate, 20 + extraPeriods);
            }

            return -result;

        }
        //price accrued
        public static void CalculateBondPrice(double interestRate, double payment, DateTime settlementDate,
                                             DateTime maturityDate, out double price, out double accrued)
        {
            var face = 100.0;
            // Face value is fixed at 100, so price and accrued interest come out per 100 of face,
            // and the yield is handled as a percent.
            var rate = interestRate * 100.0;

            // Coupons are taken as semiannual (2 per year), so n counts half-year periods from
            // settlement to maturity and can be fractional.
            var n = Pay_periods(2, settlementDate.Day, settlementDate.Month, settlementDate.Year, maturityDate.Day,
                                maturityDate.Month, maturityDate.Year);
            var intN = (int)Math.Ceiling(n);

            price = 0;

            // Under one period left, only the final coupon plus face remain. The price is that
            // amount discounted by simple interest over the fraction n, less the accrued part of
            // the coupon.
            if (n < 1)
            {
                price = 100 * (face + payment / 2) / (100 + n * rate / 2) - (1 - n) * payment / 2;
            }
            else
            {
                // m is the fraction of the current coupon period still ahead of settlement. Each
                // cash flow is discounted by (1 + rate/200) to the power (whole periods + m).
                var m = n - (int)n; //fraction of settlement coupon

                // When n is a whole number, settlement falls on a coupon date. Setting m to 1
                // keeps the exponent of the face value at n rather than n - 1.
                if (n == Math.Ceiling(n))
                    m = 1;

                price = face / Math.Pow(1 + rate / 200, Math.Ceiling(n) - 1 + m);

                for (int i = 1; i <= intN; i++)
                {
                    price = price + payment / 2 / Math.Pow(1 + rate / 200, i - 1 + m);
                }

                // Subtracts the accrued coupon, so the result is the price without accrued
                // interest. This matches the accrued value returned below.
                price = price - (Math.Ceiling(n) - n) * payment / 2;
            }

            accrued = (Math.Ceiling(n) - n) * payment / 2;
        }

        /// <summary> YTM via bisection method </summary>
        public static double CalculateBondYTM(CalculatorData data)
        {
            var from = -1.0;
            var to = 10.0;
            var rMidL = 0.0;
            var rMidP = 0.0;
            var rMidB = 0.0;
            var rMidDif = 0.0;

            var pmt = data.Payment;
            var present = data.PresentValue;
            // The maturity date comes from X and the settlement date from the next stack entry.
            // Both are decoded from the calculator's date-number format.
            var maturity = data.GetCalendarFromDouble(data.XRegisterValue);
            var settlement = data.GetCalendarFromDouble(data.PeekStack());

            for (int i = 0; i < Constants.MAX_ITERATIONS; i++)
            {
                rMidL = (to + from) / 2.0;

                CalculateBondPrice(rMidL, pmt, settlement, maturity, out rMidP, out rMidB);
                rMidDif = Math.Abs(present - rMidP);

                if (rMidDif > Constants.TOLERANCE)
                {
                    if (rMidP < present)
                        to = rMidL;
                    else
                        from = rMidL;
                }
                else
                {
                    // The result is given back in percent, for example 0.0625 becomes 6.25.
                    return rMidL * 100.0;
                }
            }

            throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "Not able to find YTM");
        }

        private static double Pay_periods(int apf, int sd, int sm, int sy, int md, int mm, int my)
        {
            /*
             * this function calculates the number of periods between the nearest full period interval inclusive
             * of the period in which the settlement date falls from the maturity date to the settlement date.
             */
            int months = 12 / apf;//apf - # payments per year
            // Counts whole months between the two dates and divides by months per coupon period.
            // With apf = 2 a period is 6 months, so 15 months gives 2.5.
            double fractionalPayPeriods = (double)(12 * (my - sy) + mm - sm) / months;
            int intPayPeriods = (int)fractionalPayPeriods;
            // A whole-number quotient means the two months sit on the same coupon cycle. Only the
            // day of the month then decides the partial period.
            if (intPayPeriods == fractionalPayPeriods) //if we get an exact integer...something to do with doubles and exact binary representation
            {
                if (sd == md)
                    return intPayPeriods;
                else if (sd < md)
                    return intPayPeriods + Part_period(sd, sm, sy, md, sm - months, sm);
                else
                    return intPayPeriods + Part_period(sd, sm, sy, md, sm, sm + months) - 1;
            }
            else
            {
                // Finds the coupon month nearest after the settlement month that lines up with the
                // maturity month. Part_period then measures the settlement position inside that
                // period.
                int monthMod = (mm - sm) % months;   //# of months in the partial payment period
                int nearestPaymentAnniversaryPeriod = monthMod > 0 ? sm + monthMod : sm + monthMod + months;
                return intPayPeriods + Part_period(sd, sm, sy, md, nearestPaymentAnniversaryPeriod - months, nearestPaymentAnniversaryPeriod);
            }
        }

        private static double Part_period(int sd, int sm, int sy, int md, int prevpm, int nextpm)
        {
            /*
             * this function calculates the number of days in the partial payment period (PPD) divided by the days in
             * the month in which the settlement and maturity date fall.
             */
            int pYear = prevpm > 0 ? sy : sy - 1;  //prev, then next
            // A coupon month at or below 0 belongs to the previous year, and one above 12 belongs
            // to the next year. These lines wrap the month into 1..12 and move the year to match.
            int pMonth = prevpm > 0 ? prevpm - 1 : prevpm + 12 - 1;  // 0 based months, so -1 to make up for dateTime.month.set
            int nYear = nextpm <= 12 ? sy : sy + 1;
            int nMonth = nextpm <= 12 ? nextpm - 1 : nextpm - 12 - 1; // 0 based months, so -1 to make up for datetime.month.set

            // A maturity day past the end of a shorter coupon month falls on that month's last day.
            var prevDate = new DateTime(pYear, pMonth + 1, Math.Min(md, DateTime.DaysInMonth(pYear, pMonth + 1)));
            var nextDate = new DateTime(nYear, nMonth + 1, Math.Min(md, DateTime.DaysInMonth(nYear, nMonth + 1)));
            var settlementDate = new DateTime(sy, sm, sd);

            // Returns the share of the coupon period still to run: days from settlement to the
            // next coupon date over the days of the whole period. Settlement halfway through gives
            // about 0.5.
            return CalcCalendarDays(nextDate, settlementDate) / CalcCalendarDays(nextDate, prevDate);
        }

        /// <summary>
        /// Calculates the depreciation using the straightline method. Documentation is on page 127 of the HP 12c manual.
        /// CF0 is the Purchase Price.
        /// CFj is the Salvage Value.
        /// n is the Useful Life of the asset being depreciated.
        /// PV is the Basis Value.
        /// FV is the Depreciation for the Year.
        /// The following exception has been found on the HP 12c:
        /// <para>
        /// If n has a fractional part, the estimated life will be rounded off to the next higher date. For example, 
        /// if the Statement is "Estimate Life = 4,328 years," you will be asked for "Day of the Month?". If you 
        /// respond "28" to this message, the life requested will be 4.337512 years because the next higher depreciation 
        /// date is 28 days away from 1 Jan.
        /// </para>
        /// </summary>
        /// <param name="pv">Present Value</param>
        /// <param name="fv">Future Value</param>
        /// <param name="numberOfPeriods">Depreciation Periods</param>
        /// <returns></returns>
        public static double CalculateSLDepreciation(double pv, double fv, double numberOfPeriods)
        {
            return (pv - fv) / numberOfPeriods;
        }

        /// <summary>
        /// Calculates the depreciation using the sum of the years' digit method. Documentation is on page 128 of the HP 12c manual.
        /// Equation: Dk = (PV - FV) * (N - K + 1) / (N * (N + 1) / 2)
        ///  
        /// CF0 is the Purchase Price.
        /// CFj is the Salvage Value.
        /// n is the Useful Life of the asset being depreciated.
        /// PV is the Basis Value.
        /// FV is the Depreciation for the Selected Year.
        /// N is the Total Depreciation Periods.
        /// k is the Selected Depreciation Period.
        /// The following exceptions has been found on the HP 12c:
        /// <para>
        /// If n has a fractional part, the estimated life will be rounded off to the next higher date. For example, 
        /// if the Statement is "Estimate Life = 4,328 years," you will be asked for "Day of the Month?". If you 
        /// respond "28" to this message, the life requested will be 4.337512 years because the next higher depreciation 
        /// date is 28 days away from 1 Jan.
        /// </para>
        /// <para>
        /// If k > N, then uses the last year possible. 
        /// </para>
        /// </summary>
        /// <param name="pv">Present Value</param>
        /// <param name="fv">Future Value</param>
        /// <param name="numberOfPeriod">Total Depreciation Periods</param>
        /// <param name="yearNumber">Current Depreciation Period</param>
        /// <returns></returns>
        public static double CalculateSOYDDepreciation(double pv, double fv, double numberOfPeriod, double yearNumber)
        {
            // For a fractional life n = N + f, the digit total is (N+1)(N+2f)/2. When f = 0 this
            // is the usual N(N+1)/2, for example 15 for N = 5. With pv 1000, fv 100, N = 5 and
            // year 1, the result is 900 * 5 / 15 = 300.
            double intN = (int)numberOfPeriod;
            double fracN = numberOfPeriod - intN;

            double theSum = (intN + 1) * (intN + 2 * fracN) / 2;

            return (pv - fv) * (numberOfPeriod - yearNumber + 1) / theSum;
        }

        public static double Factorial(long n)
        {
            // The product is held in a double to avoid long overflow. From 171! on it becomes
            // infinity.
            double result = 1;
            for (int i = 1; i <= n; i++)
            {
                result *= i;
            }

            return result;
        }

        public static double CalcCalendarDays(DateTime d1, DateTime d2)
        {
            var yearBeg = d1.Year;
            var yearEnd = d2.Year;
            var daysDec = 0;

            var daysDif = GetCalendarDays(yearEnd, d2.Month, d2.Day) - GetCalendarDays(yearBeg, d1.Month, d1.Day);
            // pYear / 4 treats every fourth year as a leap year. This loop takes one day back for
            // each century year not divisible by 400 whose February 28 lies inside the range, for
            // example 1900.
            for (int i = yearBeg; i <= yearEnd; i++)
            {
                if (i % 100 == 0 && i % 400 != 0)
                {
                    DateTime dateTime = new DateTime(i, 2, 28);
                    if (d1.CompareTo(dateTime) == 0 || d1.CompareTo(dateTime) < 0)
                    {
                        if (d2.CompareTo(dateTime) > 0)
                            daysDec++;

                    }

                }
            }

            return daysDif - daysDec;
        }

        private static double GetCalendarDays(int year, int month, int day)
        {
            int pYear, tMonth;
            if (month <= 2)
            {
                pYear = (year - 1);
                tMonth = 0;
            }
            else
            {
                pYear = year;
                tMonth = (int)(0.4 * month + 2.3);
            }
            // Counts days from a fixed origin, so the difference of two counts is the actual
            // number of days. For March, (int)(0.4*3 + 2.3) = 3 and 31*2 - 3 = 59, the length of
            // January plus a 28-day February. For January and February the leap term uses the
            // previous year, so the current year's February 29 is not counted yet.
            return 365 * year + 31 * (month - 1) + day + pYear / 4 - tMonth;
        }

        public static double Calc30BaseDays(DateTime d1, DateTime d2)
        {
            var difference = 0;
            // Uses the 30/360 convention. A start on day 31 counts as day 30. An end on day 31
            // counts as 30 only when the start is day 30 or 31. From Jan 31 to Mar 31 this gives
            // (90 + 30) - (30 + 30) = 60.
            var realStartDay = d1.Day == 31 ? 30 : d1.Day;
            if (
                (d2.Day == 31 && (d1.Day == 30 || d1.Day == 31))
            )
            {
                difference = 30;
            }
            else if (d2.Day == 31 && d1.Day < 30)
            {
                difference = d2.Day;
            }
            //We don't worry as the operation is always the same
            else if (d2.Day < 31)
            {
                difference = d2.Day;
            }


            return (360 * d2.Year + 30 * d2.Month + difference) - (360 * d1.Year + 30 * d1.Month + realStartDay);
        }

    }
}
