using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    private Transform BackGround_Transform; //заменяем обычный transform но смысл тот же
    private float Speed = -1f;//скорость движения
    private float BackGround_Size;//размер фона
    private float BackGround_pos;//позиция фона

    void Start()
    {
        BackGround_Transform = GetComponent<Transform>(); //заменяем обычный transform но смысл тот же

        BackGround_Size = GetComponent<SpriteRenderer>().bounds.size.y; //тот же самый размер фона

    }

    private void Update()
    {
        Move();
    }

    public void Move()//функция отвечающая за движениe фона
    {
        BackGround_pos += Speed * Time.deltaTime; //Сдвигаем позицию фона на скорость, умноженную на время кадра
        BackGround_pos = Mathf.Repeat(BackGround_pos, BackGround_Size);//Зацикливаем позицию в пределах размера фона
        BackGround_Transform.position = new Vector3(0, BackGround_pos, 0);//присваиваем фону новую позицию
    }
}
