-- Tables that the parts read and write, for SQL Server (T-SQL).
DROP TABLE IF EXISTS callin;
CREATE TABLE callin (
  callin_id BIGINT IDENTITY(1,1) PRIMARY KEY,
  callin_datetime NVARCHAR(30),
  callin_phone NVARCHAR(50),
  callin_ch INT,
  callin_card INT,
  callin_localnumber NVARCHAR(50),
  callin_linkmanid BIGINT,
  callin_linkmanname NVARCHAR(100),
  callin_companyid BIGINT,
  callin_companyname NVARCHAR(200),
  callin_recordno NVARCHAR(100),
  callin_stationno NVARCHAR(50),
  callin_memo NVARCHAR(255),
  callin_placename NVARCHAR(100)
);
DROP TABLE IF EXISTS callout;
CREATE TABLE callout (
  callout_id BIGINT IDENTITY(1,1) PRIMARY KEY,
  callout_datetime NVARCHAR(30),
  callout_phone NVARCHAR(50),
  callout_ch INT,
  callout_card INT,
  callout_localnumber NVARCHAR(50),
  callout_linkmanid BIGINT,
  callout_linkmanname NVARCHAR(100),
  callout_companyid BIGINT,
  callout_companyname NVARCHAR(200),
  callout_recordno NVARCHAR(100),
  callout_stationno NVARCHAR(50),
  callout_memo NVARCHAR(255),
  callout_placename NVARCHAR(100)
);
DROP TABLE IF EXISTS product;
CREATE TABLE product (
  product_id INT IDENTITY(1,1) PRIMARY KEY,
  product_no NVARCHAR(50),
  product_name NVARCHAR(100),
  product_item NVARCHAR(100),
  product_unit NVARCHAR(20),
  product_spec NVARCHAR(100),
  product_cost REAL,
  product_price REAL,
  product_memo NVARCHAR(255)
);
DROP TABLE IF EXISTS record;
CREATE TABLE record (
  record_id BIGINT IDENTITY(1,1) PRIMARY KEY,
  record_no NVARCHAR(100),
  record_channelid INT,
  record_channelnumber NVARCHAR(50),
  record_direction NVARCHAR(10),
  record_starttime NVARCHAR(30),
  record_endtime NVARCHAR(30),
  record_duration NVARCHAR(20),
  record_callerid NVARCHAR(50),
  record_calledid NVARCHAR(50),
  record_ext NVARCHAR(50),
  record_user NVARCHAR(50),
  record_dept NVARCHAR(50),
  record_trk NVARCHAR(50),
  record_ringcount INT,
  record_companyid BIGINT,
  record_linkmanid BIGINT,
  record_recordfilename NVARCHAR(255),
  record_voice IMAGE
);
