using UnityEngine;

public class NavigationFixedPath : MonoBehaviour
{
    //See how the variable is used in the script below.
    private int nextPathPointIndex = 1;

    //The path is made by putting GameObjects in the pathPoints array from the inspector.
    public GameObject[] pathPoints;

    void Start()
    {
        //Before moving begins, the object is placed on the first point.
        transform.localPosition = pathPoints[0].transform.localPosition;

        //Then it simply asigns the next point in line as the path to move towards.
        //Remember, [0] is taken by the starting point, so the next point to move towards is [1].
        transform.forward = pathPoints[nextPathPointIndex].transform.localPosition - transform.localPosition;
    }


    void Update()
    {
        //If the distance between the point that is being "looked" and the point that we are moving is less than 10 cm... 
        if (Vector3.Distance(pathPoints[nextPathPointIndex].transform.localPosition, transform.localPosition) < 0.1f)
        {
            //...and if this next point is not the last one in the list... 
            if (nextPathPointIndex != pathPoints.Length - 1)
            {
                //...then "look" in the next direction.
                nextPathPointIndex += 1;
            }

            //But if it is the last point in the list, make sure the object is EXACTLY on top of it.
            if (Vector3.Distance(pathPoints[pathPoints.Length - 1].transform.localPosition, transform.localPosition) < 0.1f)
            {
                transform.localPosition = pathPoints[pathPoints.Length - 1].transform.localPosition;
                return;
            }
        }

        //Otherwise the object keeps moving toward the next point.
        transform.localPosition = Vector3.Lerp(transform.localPosition, pathPoints[nextPathPointIndex].transform.localPosition, 3f * Time.deltaTime);
    }
}
