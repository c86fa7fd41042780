/*
 * Integer coordinate pair with value equality and a matching hash, so equal cells compare equal in
 * collections.
 */
namespace Fillwords.Models
{
	public struct IntVector2
	{
		public int x;
		public int y;

		public IntVector2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static IntVector2 MatrixPosition(int matrixIndex, int matrixSize) 
		{
			// Row-major: index 7 in a 3-wide matrix gives (2, 1), with x as the row and y as the
			// column.
			return new IntVector2(matrixIndex / matrixSize, matrixIndex % matrixSize);
		}

		#region Equality

		public bool Equals(IntVector2 other) {
			return x == other.x && y == other.y;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			return obj is IntVector2 && Equals((IntVector2) obj);
		}

		public override int GetHashCode() {
			// Multiplying by 397 can overflow; unchecked lets it wrap.
			unchecked {
				return (x * 397) ^ y;
			}
		}
		#endregion
	}
}
