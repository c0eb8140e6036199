/*
 * Immutable record of one customization item: an id of any type, its unlock level, two prices and
 * a swag value, all fixed by the constructor.
 */
namespace Tarneeb.Data
{
	public class CustomizationItemData<T> {
		public CustomizationItemData(T id,int lvlOpen, int softPrise, int hardPrise, int swag) {
			Id = id;
			LvlOpen = lvlOpen; 
			SoftPrise = softPrise;
			HardPrise = hardPrise;
			Swag = swag;
		}
		public T Id{ get; private set; }

		public int LvlOpen{ get; private set; }

		public int SoftPrise{ get; private set; }

		public int HardPrise{ get; private set; }

		public int Swag{ get; private set; }
	}
}
