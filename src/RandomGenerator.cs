using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public static class RandomGenerator 
{
    // 랜덤 코드 제작
    static StringBuilder RandomCode = new StringBuilder();

    // 코드생성 글자들
    static string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz";
    static string numbers = "0123456789";

    /// <summary>
    /// 랜덤 코드 생성
    /// </summary>
    /// <param name="_Length"></param>
    /// <returns></returns>
    public static string MakeRandomKey(int _Length = 10)
    {
        RandomCode.Remove(0, RandomCode.Length); // 초기화
        while (RandomCode.Length < _Length)
        {
            RandomCode.Append(characters[UnityEngine.Random.Range(0, characters.Length)]);
        }
        Debug.Log("[MakeRandomCode] :: " + RandomCode.ToString());
        return RandomCode.ToString();
    }

    /// <summary>
    /// 숫자 전용 랜덤 코드 생성
    /// </summary>
    /// <param name="_Length"></param>
    /// <returns></returns>
    public static string MakeRandomNumberKey(int _Length = 10)
    {
        RandomCode.Remove(0, RandomCode.Length); // 초기화
        while (RandomCode.Length < _Length)
        {
            RandomCode.Append(numbers[UnityEngine.Random.Range(0, numbers.Length)]);
        }
        Debug.Log("[MakeRandomNumberCode] :: " + RandomCode.ToString());
        return RandomCode.ToString();
    }
}
