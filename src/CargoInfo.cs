/*
 * Opens the cargo info panel for one cargo index. info x and y become a displayed size and z a
 * mass, each scaled and rounded to two decimals; for example, x = 5 gives 5 × 0.62 = 3.1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CargoInfo : MonoBehaviour
{
    public Text is_size, is_mass, is_price;
    public Vector3[] info;
    public int[] price;

    public void View(int cargo)
    {
        gameObject.SetActive(true);
        is_size.text = Mathf.Round(info[cargo].x * 0.62f * 100) / 100 + " x " + Mathf.Round(info[cargo].y * 0.62f * 100) / 100;
        is_mass.text = (Mathf.Round(info[cargo].z * 0.12f * 100) / 100).ToString();
        is_price.text = price[cargo].ToString();
    }
}
