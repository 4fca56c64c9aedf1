using UnityEngine;
using Xunit;

public class TrafficTests : SceneTest
{
    static AIEventTrigger Sensor(Transform car, Vector3 local)
    {
        AIEventTrigger sensor = Add<AIEventTrigger>("Sensor", car.position + local, car);
        BoxCollider box = sensor.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 1.5f;
        sensor.IgnoreLayer = 9;
        return sensor;
    }

    /// <summary>
    /// An AI car at the origin facing +z with its five sensors.
    /// </summary>
    static EdysTargetAI Car(GameObject target = null)
    {
        Rigidbody body = Add<Rigidbody>("AI Car");
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
        body.gameObject.AddComponent<EVP.VehicleController>();
        EdysTargetAI ai = body.gameObject.AddComponent<EdysTargetAI>();
        ai.TargetFollow = true;
        ai.Target = target;
        ai.LeftTurn = Sensor(body.transform, new Vector3(-3f, 0f, 4f));
        ai.RightTurn = Sensor(body.transform, new Vector3(3f, 0f, 4f));
        ai.BrakeMidTurn = Sensor(body.transform, new Vector3(0f, 0f, 6f));
        ai.LeftINTurn = Sensor(body.transform, new Vector3(-2f, 0f, 2f));
        ai.RightINTurn = Sensor(body.transform, new Vector3(2f, 0f, 2f));
        return ai;
    }

    static GameObject Obstacle(Vector3 position, string tag = "Untagged")
    {
        BoxCollider box = Add<BoxCollider>("Obstacle", position);
        box.tag = tag;
        box.gameObject.AddComponent<Rigidbody>();
        return box.gameObject;
    }

    [Fact]
    public void AICarFollowsTheCameraTargetWithSteerFromItsAngle()
    {
        GameObject player = new GameObject("Player");
        player.transform.position = Quaternion.Euler(0f, 5f, 0f) * new Vector3(0f, 0f, 20f);
        Add<EVP.VehicleCameraController>("Camera").target = player.transform;
        EdysTargetAI ai = Car();
        Run(1);
        Assert.Same(player, ai.Target);
        Assert.Equal(0.5f, ai.m_vehicle.steerInput, 2);
        Assert.Equal(1f, ai.m_vehicle.throttleInput);
    }

    [Fact]
    public void SensorCountsObstaclesAndSkipsTheIgnoredTagOnEnterAndExit()
    {
        AIEventTrigger sensor = Sensor(Add<Rigidbody>("Car").transform, Vector3.zero);
        sensor.TagNameIgnore = "Player";
        GameObject obstacle = Obstacle(Vector3.zero);
        GameObject ignored = Obstacle(Vector3.zero, "Player");
        Run(1);
        Assert.True(sensor.TriggerOn);
        ignored.transform.position = new Vector3(9f, 0f, 0f);
        Run(1);
        Assert.True(sensor.TriggerOn);
        Assert.Equal(1, sensor.ObjCount);
        obstacle.transform.position = new Vector3(-9f, 0f, 0f);
        Run(1);
        Assert.False(sensor.TriggerOn);
    }
}
