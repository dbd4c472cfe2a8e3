/*
 * Builds a square board of shuffled numbers and checks that the player clicks them in order from 1
 * upward. Create rebuilds the board, and each MyGrid cell reports its value to AddIndex. AddIndex
 * moves the shared curIndex forward and returns a ClickResult for the cell to act on. The timer
 * starts on the first correct click and stops when the board is finished or a wrong cell is hit.
 * Init must run first, because it sets the width and the listeners that Create and ResetTable
 * depend on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateTable : MonoBehaviour
{
    [SerializeField] private InputField inputField = null;
    [SerializeField] private RectTransform panelTrans = null;
    private float width = 100;
    [SerializeField] private GridLayoutGroup gridLayoutGroup = null;
    [SerializeField] private MyGrid gridTemplate = null;
    [SerializeField] private Button resetBtn = null;

    private List<MyGrid> allGrids = null;
    private int currentAmount = 0;
    //将要点击的下标。 -1代表已经点错了
    private int curIndex = 0;

    //计时器
    float myTimer = 0;
    bool isTiming = false;
    [SerializeField] private Text timerText = null;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        inputField.text = 5.ToString();
        resetBtn.onClick.AddListener(ResetTable);
        inputField.onEndEdit.AddListener(Create);
        // Using the smaller side of the panel keeps the square board inside it.
        width = Mathf.Min(panelTrans.rect.width, panelTrans.rect.height);
        ResetTable();
    }

    /// <summary>
    /// 重置表格
    /// </summary>
    public void ResetTable()
    {
        Create(inputField.text);
    }

    /// <summary>
    /// 创建格子
    /// </summary>
    /// <param name="curValue"></param>
    private void Create(string curValue)
    {
        //由于重来了，此时需要停止计时
        StopTime(true);

        // Measured again on every rebuild so that a resized panel still gives cells that fit.
        width = Mathf.Min(panelTrans.rect.width, panelTrans.rect.height);

        //清空所有的格子
        if(allGrids != null)
        {
            // Only clones are stored in allGrids, so the template itself survives this clearing.
            for (int i = 0, a = allGrids.Count; i < a; i++)
            {
                Destroy(allGrids[i].gameObject);
            }
        }

        //然后就可以初始化格子了
        allGrids = new List<MyGrid>();
        // The template is switched on so its clones start active, and it is switched off again
        // after cloning so it never shows up as an extra cell.
        gridTemplate.gameObject.SetActive(true);
        int gridAmount = 0;
        //解析输入
        int.TryParse(curValue, out gridAmount);
        // A bad parse leaves 0, which clamps to 3, and "12" clamps to 9. The clamped value is
        // written back so the field shows what was really built.
        gridAmount = Mathf.Clamp(gridAmount, 3, 9);
        inputField.text = gridAmount.ToString();
        // For example, a width of 600 and a size of 5 give cells of 120 by 120.
        gridLayoutGroup.cellSize = Vector2.one * (width / gridAmount);
        gridLayoutGroup.constraintCount = gridAmount;
        // A size of 5 gives 25 cells holding the values 1 through 25.
        currentAmount = gridAmount * gridAmount;
        for (int i = 0; i < currentAmount; i++)
        {
            // Each clone goes under the template's parent, so the layout group arranges it.
            MyGrid gridCo = Instantiate(gridTemplate.gameObject, gridTemplate.transform.parent).GetComponent<MyGrid>();
            allGrids.Add(gridCo);
        }
        gridTemplate.gameObject.SetActive(false);

        //除了templete，所有初始化完毕，现在就可以初始化每一个格子的值了
        int[] values = new int[currentAmount];
        for (int i = 0; i < currentAmount; i++)
        {
            values[i] = i + 1;
        }
        //打乱顺序
        values = ShuffleArray(values);
        //对应地初始化每一个格子
        for (int i = 0; i < currentAmount; i++)
        {
            allGrids[i].Init(values[i], this);
        }

        //设置最后的下标
        curIndex = 0;
    }

    T[] ShuffleArray<T>(T[] currentArray)
    {
        // Shuffles the array in place by swapping each slot i, from the end down, with a random
        // slot in 0..i. The integer Random.Range excludes its upper bound, hence i + 1. The same
        // array is returned.
        for (int i = currentArray.Length - 1; i > 0; i--)
        {
            int rand = Random.Range(0, i + 1);
            T tempValue = currentArray[rand];
            currentArray[rand] = currentArray[i];
            currentArray[i] = tempValue;
        }
        return currentArray;
    }

    /// <summary>
    /// 把当前格子从零开始变成1，但如果点错了，则它会变为-1，
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public ClickResult AddIndex(int value)
    {
        // curIndex equals currentAmount only after the last value has been hit, so clicks on a
        // finished board do nothing and just play the normal sound.
        if(curIndex == currentAmount)
        {
            return ClickResult.Normal;
        }
        // After a mistake curIndex stays at -1, which locks the board until Create runs again.
        if (curIndex == -1)
        {
            return ClickResult.Fail;
        }

        //如果现在的值正确
        if(value == (curIndex + 1))
        {
            //变成下一个值
            curIndex++;
            //如果全部点击成功
            if(value == currentAmount)
            {
                // On a 25-cell board this happens when curIndex was 24 and the cell holding 25 is
                // clicked.
                Succeed();
                StopTime();
                return ClickResult.Success;
            }
            //如果点击了第一下
            if(value == 1)
            {
                //开始计时
                StartTime();
            }
            //不管怎样，正确就是正确
            return ClickResult.Normal;
        }
        else
        {
            //点错了
            curIndex = -1;
            // The timer stops where it is and turns red, keeping the time at which the mistake
            // happened.
            Fail();
            StopTime();
            return ClickResult.Fail;
        }
    }

    /// <summary>
    /// 开始计时
    /// </summary>
    void StartTime()
    {
        // Called for the correct click on 1. The timer is reset to zero and turned white before
        // counting starts.
        isTiming = true;
        SetTimer(0);
        ChangeTimerColor(Color.white);
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    void StopTime(bool shouldClearTimer = false)
    {
        isTiming = false;
        if (shouldClearTimer)
        {
            SetTimer(0);
            ChangeTimerColor(Color.white);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isTiming)
        {
            // Time is added up frame by frame, only while a round is running.
            SetTimer(myTimer + Time.deltaTime);
        }
    }

    void SetTimer(float value)
    {
        myTimer = value;
        // Shows at most two decimals, so 3.456 becomes "3.46" and 3 becomes "3".
        timerText.text = myTimer.ToString("0.##");
    }

    /// <summary>
    /// 改变颜色为失败
    /// </summary>
    void Fail()
    {
        ChangeTimerColor(Color.red);
    }

    /// <summary>
    /// 改变颜色为成功
    /// </summary>
    void Succeed()
    {
        ChangeTimerColor(Color.yellow);
    }

    /// <summary>
    /// 改变计时器颜色
    /// </summary>
    /// <param name="color"></param>
    void ChangeTimerColor(Color color)
    {
        if (timerText.color != color)
        {
            timerText.color = color;
        }
    }
}

/// <summary>
/// 点击的结果
/// </summary>
public enum ClickResult
{
    /// <summary>
    /// Returned for a correct click that is not the last one, and also for any click on a board
    /// that is already finished.
    /// </summary>
    Normal,
    Fail,
    Success
}
