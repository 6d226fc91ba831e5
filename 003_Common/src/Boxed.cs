/*
 * Wraps one value of type T in a mutable object passed by reference.
 */
namespace Common
{
	public class Boxed<T>
	{
		private T value;

		public Boxed()
		{
		}

		public Boxed(T initialValue) : this()
		{
			this.value = initialValue;
		}

		public T Value { get => value; set => this.value = value; }
	}
}
