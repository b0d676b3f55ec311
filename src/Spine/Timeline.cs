/*
 * Contract for a timeline applied to a skeleton given last and current time, an event list and an
 * alpha weight.
 */
namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
