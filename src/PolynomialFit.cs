/*
 * Fits a least-squares polynomial to added (x, y) points and evaluates it within bounds found from
 * the fit. AddPoint accumulates power sums and x-weighted y sums. The first later call to
 * GetCoefficient, Evaluate or EvaluatePolynomial runs Solve, which builds the normal equations
 * from those sums, solves them by Gaussian elimination, then records residuals and the clamping
 * bounds. The degree, solved flag, point count, x range and bounds are static, so every instance
 * shares them, while the sums and coefficients belong to each instance. SetTermCount clears the
 * sums, so it must be called before points are added.
 */
using System;

public class PolynomialFit 
{
	public static double UpperBound;

	public static double LowerBound;

	public double[] Residuals;

	private static int degree;

	private static bool solved;

	private static int maxTerms = 25;

	private static double minX = 1E+12;

	private static double maxX = 0;

	/// <summary>
	/// Entry k holds the sum of x to the power k over all points, so entry 0 is the point count.
	/// Its length of 2*maxTerms covers powers up to 2*degree.
	/// </summary>
	private double[] powerSums;

	/// <summary>
	/// Entry k holds the sum of x to the power k times y, the right-hand side of the normal
	/// equations.
	/// </summary>
	private double[] weightedSums;

	private double[,] matrix;

	private double[] coefficients;

	private double[] xValues;

	private double[] yValues;

	private static int pointCount;

	public PolynomialFit()
	{
		PolynomialFit.solved = false;
		this.powerSums = new double[PolynomialFit.maxTerms * 2];
		this.weightedSums = new double[PolynomialFit.maxTerms];
		int terms = PolynomialFit.maxTerms;
		// The extra column holds the right-hand side, so elimination carries it along with the
		// coefficients.
		this.matrix = new double[terms, terms + 1];
		this.coefficients = new double[PolynomialFit.maxTerms];
		this.Reset();
		PolynomialFit.degree = 9;
		this.xValues = new double[20];
		this.yValues = new double[20];
		this.Residuals = new double[20];
		PolynomialFit.pointCount = 0;
	}

	/// <summary>
	/// Negative powers are taken as their absolute value. With fewer points than degree+1 the fit
	/// only reaches power count-1, so higher powers return 0: with degree 9 and 3 points the
	/// highest power is 2, and power 5 returns 0.
	/// </summary>
	public double GetCoefficient(int power)
	{
		double coefficient;
		if (!PolynomialFit.solved)
		{
			this.Solve();
		}
		int index = Math.Abs(power);
		int highest = PolynomialFit.degree;
		int count = (int)this.powerSums[0];
		if (count <= highest)
		{
			highest = count - 1;
		}
		if (highest < index)
		{
			coefficient = 0;
		}
		else
		{
			coefficient = this.coefficients[index];
		}
		return coefficient;
	}

	public int GetDegree()
	{
		return PolynomialFit.degree;
	}

	public void SetTermCount(int terms)
	{
		// The argument counts terms, so the degree is one less: 3 terms gives degree 2. Values
		// outside 1 to 25 are ignored. Reset runs first because sums built for the old degree
		// cannot be reused.
		terms = terms - 1;
		if (terms >= 0 && PolynomialFit.maxTerms > terms)
		{
			this.Reset();
			PolynomialFit.degree = terms;
		}
	}

	public int GetPointCount()
	{
		return (int)this.powerSums[0];
	}

	public void AddPoint(double x, double y)
	{
		// The point storage grows with the points, as the sums do.
		if (PolynomialFit.pointCount == this.xValues.Length)
		{
			Array.Resize(ref this.xValues, this.xValues.Length * 2);
			Array.Resize(ref this.yValues, this.yValues.Length * 2);
			Array.Resize(ref this.Residuals, this.Residuals.Length * 2);
		}
		this.xValues[PolynomialFit.pointCount] = x;
		this.yValues[PolynomialFit.pointCount] = y;
		PolynomialFit.pointCount = PolynomialFit.pointCount + 1;
		PolynomialFit.solved = false;
		// The normal equations need x sums up to twice the degree but xy sums only up to the
		// degree, so the second loop continues the same running power without touching
		// weightedSums.
		int highestPower = PolynomialFit.degree * 2;
		double power = 1;
		if (x > PolynomialFit.maxX)
		{
			PolynomialFit.maxX = x;
		}
		if (x < PolynomialFit.minX)
		{
			PolynomialFit.minX = x;
		}
		this.powerSums[0] = this.powerSums[0] + 1;
		this.weightedSums[0] = this.weightedSums[0] + y;
		for (int index = 1; index <= PolynomialFit.degree; index++)
		{
			power = power * x;
			this.powerSums[index] = this.powerSums[index] + power;
			this.weightedSums[index] = this.weightedSums[index] + power * y;
		}
		for (int index = PolynomialFit.degree + 1; index <= highestPower; index++)
		{
			power = power * x;
			this.powerSums[index] = this.powerSums[index] + power;
		}
	}

	public double Evaluate(double x)
	{
		if (!PolynomialFit.solved)
		{
			this.Solve();
		}
		// Inputs beyond the bounds found at solve time are clamped, so the curve is flat outside
		// them.
		if (x <= PolynomialFit.LowerBound)
		{
			return this.EvaluatePolynomial(PolynomialFit.LowerBound);
		}
		if (x >= PolynomialFit.UpperBound)
		{
			return this.EvaluatePolynomial(PolynomialFit.UpperBound);
		}
		return this.EvaluatePolynomial(x);
	}

	private void SolveSystem(int order)
	{
		int lastColumn = order + 1;
		// Forward elimination with partial pivoting: the largest remaining entry in each column is
		// swapped into the pivot row before the rows below it are reduced.
		for (int row = 0; row <= order; row++)
		{
			int pivotRow = row;
			double largest = Math.Abs(this.matrix[row, row]);
			for (int candidate = row + 1; candidate <= order; candidate++)
			{
				if (largest < Math.Abs(this.matrix[candidate, row]))
				{
					pivotRow = candidate;
					largest = Math.Abs(this.matrix[candidate, row]);
				}
			}
			if (row < pivotRow)
			{
				for (int column = row; column <= lastColumn; column++)
				{
					double swap = this.matrix[row, column];
					this.matrix[row, column] = this.matrix[pivotRow, column];
					this.matrix[pivotRow, column] = swap;
				}
			}
			for (int target = row + 1; target <= order; target++)
			{
				double factor = this.matrix[target, row] / this.matrix[row, row];
				this.matrix[target, row] = 0;
				for (int column = row + 1; column <= lastColumn; column++)
				{
					this.matrix[target, column] = this.matrix[target, column] - this.matrix[row, column] * factor;
				}
			}
		}
		// Back substitution fills the coefficients from the highest power down, using the ones
		// already found.
		for (int row = order; row >= 0; row--)
		{
			double value = this.matrix[row, lastColumn];
			for (int column = row + 1; column <= order; column++)
			{
				value = value - this.matrix[row, column] * this.coefficients[column];
			}
			this.coefficients[row] = value / this.matrix[row, row];
		}
		// The flag is set before the calls below because each of them calls Solve when it is
		// unset, which would re-enter this method.
		PolynomialFit.solved = true;
		this.ComputeResiduals();
		PolynomialFit.UpperBound = this.FindUpperBound();
		PolynomialFit.LowerBound = this.FindLowerBound();
	}

	private void BuildMatrix(int order)
	{
		int rightColumn = order + 1;
		for (int row = 0; row <= order; row++)
		{
			for (int column = 0; column <= order; column++)
			{
				// Row r, column c gets the sum of x to the power r+c, giving the least-squares
				// normal matrix.
				this.matrix[row, column] = this.powerSums[column + row];
			}
			this.matrix[row, rightColumn] = this.weightedSums[row];
		}
	}

	private void LoadRightHandSide(int order)
	{
		int rightColumn = order + 1;
		for (int row = 0; row <= order; row++)
		{
			this.matrix[row, rightColumn] = this.weightedSums[row];
		}
	}

	private void Solve()
	{
		int order = PolynomialFit.degree;
		int count = (int)this.powerSums[0];
		// With n points at most n-1 powers can be determined. With no points the order becomes -1
		// and nothing is solved.
		if (count <= order)
		{
			order = count - 1;
		}
		if (order >= 0)
		{
			this.BuildMatrix(order);
			this.SolveSystem(order);
			while (1 < order)
			{
				order = order - 1;
				this.LoadRightHandSide(order);
			}
		}
	}

	private void Reset()
	{
		PolynomialFit.solved = false;
		// Earlier points and their x range no longer count either.
		PolynomialFit.pointCount = 0;
		PolynomialFit.minX = 1E+12;
		PolynomialFit.maxX = 0;
		for (int index = 0; index < PolynomialFit.maxTerms; index++)
		{
			this.powerSums[index] = 0;
			this.powerSums[PolynomialFit.maxTerms + index] = 0;
			this.weightedSums[index] = 0;
			this.coefficients[index] = 0;
		}
	}

	private void ComputeResiduals()
	{
		for (int index = 0; index < PolynomialFit.pointCount; index++)
		{
			this.Residuals[index] = Math.Abs(this.yValues[index] - this.EvaluatePolynomial(this.xValues[index]));
		}
	}

	private double FindLowerBound()
	{
		if (!PolynomialFit.solved)
		{
			this.Solve();
		}
		// The search starts at the first added point, not at the smallest x. It keeps stepping
		// down by 0.01 while the curve rises, and stops at the last rising step or at 0.
		double x = this.xValues[0];
		double previous = this.EvaluatePolynomial(x);
		if (previous > 0)
		{
			while (true)
			{
				x = x - 0.01;
				if (x <= 0)
				{
					return 0;
				}
				double current = this.EvaluatePolynomial(x);
				if (!(current > previous))
				{
					return x + 0.01;
				}
				previous = current;
			}
		}
		return this.xValues[0];
	}

	private double FindUpperBound()
	{
		if (!PolynomialFit.solved)
		{
			this.Solve();
		}
		// From the largest x it steps up by 0.01 while the value stays at least 0.01 and does not
		// rise, then returns the last such x. With maxX 10 the search ends at 50 at most.
		double x = PolynomialFit.maxX;
		double previous = this.EvaluatePolynomial(x);
		if (previous > 0)
		{
			while (true)
			{
				x = x + 0.01;
				if (PolynomialFit.maxX * 5 <= x)
				{
					return PolynomialFit.maxX * 5;
				}
				double current = this.EvaluatePolynomial(x);
				if (!(current >= 0.01) || !(current <= previous))
				{
					return x - 0.01;
				}
				previous = current;
			}
		}
		return PolynomialFit.maxX;
	}

	private double EvaluatePolynomial(double x)
	{
		int highest = PolynomialFit.degree;
		double result = 0;
		bool hasCoefficient = false;
		// If every coefficient below the degree is zero and the fit is not solved yet, Solve runs
		// first. A solved fit may be all zero, as for a degree of zero or all y values zero.
		for (int index = 0; index < highest; index++)
		{
			if (this.coefficients[index] != 0)
			{
				hasCoefficient = true;
				break;
			}
		}
		if (!hasCoefficient && !PolynomialFit.solved)
		{
			this.Solve();
		}
		double count = this.powerSums[0];
		// Same limit as in GetCoefficient, so coefficients past power count-1 are not used.
		if (count <= highest)
		{
			highest = (int)(count - 1);
		}
		for (int power = 0; power <= highest; power++)
		{
			result = Math.Pow(x, power) * this.coefficients[power] + result;
		}
		return result;
	}
}
